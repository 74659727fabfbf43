/*
 * Shows a chapter number as one or two digit sprites, plus a progress sprite chosen by the
 * chapter's completed-level count from PlayerData. The child objects named Digit10, Digit1 and
 * Progress are looked up once and cached.
 */
using UnityEngine;

namespace Scripts.Menu
{
	public class ChapterInfo : MonoBehaviour
	{
		public Sprite[] DigitSprites;
		public Sprite[] ProgressSprites;

		private Game _game;
		private SpriteRenderer _digit10;
		private SpriteRenderer _digit1;
		private SpriteRenderer _progress;

		public float DigitDistance = 0.2f;

		private int _chapter;

		protected Game Game
		{
			get { return _game ?? (_game = GetComponentInParent<Game>()); }
		}

		protected SpriteRenderer Digit10
		{
			get { return _digit10 ?? (_digit10 = transform.Find("Digit10").GetComponent<SpriteRenderer>()); }
		}

		protected SpriteRenderer Digit1
		{
			get { return _digit1 ?? (_digit1 = transform.Find("Digit1").GetComponent<SpriteRenderer>()); }
		}

		protected SpriteRenderer Progress
		{
			get { return _progress ?? (_progress = transform.Find("Progress").GetComponent<SpriteRenderer>()); }
		}

		public void SetChapter(int chapter)
		{
			_chapter = chapter;

			var progress = Game.PlayerData.GetCompletedLevelsCount(_chapter);

			// Below 10, the single digit is drawn by the Digit10 renderer at the centre and Digit1
			// is hidden. Otherwise chapter 12 shows sprite 1 at -DigitDistance/2 and sprite 2 at
			// +DigitDistance/2, and the % 10 keeps only the last two digits of larger numbers.
			if (_chapter < 10)
			{
				Digit10.sprite = DigitSprites[_chapter];
				Digit10.transform.localPosition = Vector3.zero;
				Digit1.gameObject.SetActive(false);
			}
			else
			{
				Digit10.sprite = DigitSprites[(_chapter / 10) % 10];
				Digit10.transform.localPosition = new Vector3(-DigitDistance / 2, 0, 0);

				Digit1.sprite = DigitSprites[_chapter % 10];
				Digit1.transform.localPosition = new Vector3(DigitDistance / 2, 0, 0);
				Digit1.gameObject.SetActive(true);
			}

			// ProgressSprites needs an entry for every completed count, from 0 up to the number of
			// levels in the chapter.
			Progress.sprite = ProgressSprites[progress];
		}
	}
}
