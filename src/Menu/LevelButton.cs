/*
 * Sets up one level-select button from a level number, its LevelState and its star count. The icon
 * comes from the level, the colour and enabled state come from the state, and a child named Stars
 * shows the star sprite; the script also runs in edit mode.
 */
using Scripts.Level;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Menu
{
	[ExecuteInEditMode]
	public class LevelButton : MonoBehaviour
	{
		public Color32 FinishedColor;
		public Color32 UnfinishedColor;
		public Color32 UnlockableColor;
		public Color32 LockedColor;

		public Sprite[] NumberSprites;
		public Sprite[] StarsSprites;

		private Button _button;
		private GameObject _stars;

		public float FadeTime = 0.3f;

		public LevelNumber LevelNumber { get; private set; }

		public LevelState State { get; private set; }

		public int StarsCount { get; private set; }
		
		public Button Button
		{
			get { return _button ?? (_button = GetComponent<Button>()); }
		}

		protected GameObject Stars
		{
			get { return _stars ?? (_stars = transform.Find("Stars").gameObject); }
		}

		public void Load(LevelNumber levelNumber, LevelState state, int stars)
		{
			LevelNumber = levelNumber;
			State = state;
			StarsCount = stars;

			// NumberSprites is indexed from 0, so level 1 uses its first sprite.
			Button.SetIcon(NumberSprites[LevelNumber.Level - 1]);

			// Only Locked disables the button; Unlockable stays clickable with its own colour.
			switch (State)
			{
				case LevelState.Finished:
					Button.Enable();
					Button.SetColor(FinishedColor);
					break;
				case LevelState.Unfinished:
					Button.Enable();
					Button.SetColor(UnfinishedColor);
					break;
				case LevelState.Unlockable:
					Button.Enable();
					Button.SetColor(UnlockableColor);
					break;
				case LevelState.Locked:
					Button.Disable();
					Button.SetColor(LockedColor);
					break;
			}

			var starsRenderer = Stars.GetComponent<SpriteRenderer>();
			// StarsSprites is indexed by the raw count, so it also needs an entry for 0 stars.
			starsRenderer.sprite = StarsSprites[StarsCount];
		}
	}
}
