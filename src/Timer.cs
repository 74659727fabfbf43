using System;

using UnityEngine;

namespace Scripts {
	/// <summary>
	/// Timer.
	/// </summary>
	public class Timer : MonoBehaviour {
		private float _currentTime;
		private SpriteRenderer _minutesA;
		private SpriteRenderer _minutesB;
		private SpriteRenderer _secondsA;
		private SpriteRenderer _secondsB;

		/// <summary>
		/// The time.
		/// </summary>
		public float Time;

		/// <summary>
		/// The digit sprites.
		/// </summary>
		public Sprite[] DigitSprites;

		/// <summary>
		/// Gets the minutes a.
		/// </summary>
		/// <value>The minutes a.</value>
		public SpriteRenderer MinutesA {
			// The child must be named exactly "MinutesA"; if it is missing, Find returns null and
			// this getter fails.
			get { return _minutesA ?? (_minutesA = transform.Find("MinutesA").GetComponent<SpriteRenderer>()); }
		}

		/// <summary>
		/// Gets the minutes b.
		/// </summary>
		/// <value>The minutes b.</value>
		public SpriteRenderer MinutesB
		{
			get { return _minutesB ?? (_minutesB = transform.Find("MinutesB").GetComponent<SpriteRenderer>()); }
		}

		/// <summary>
		/// Gets the seconds a.
		/// </summary>
		/// <value>The seconds a.</value>
		public SpriteRenderer SecondsA
		{
			get { return _secondsA ?? (_secondsA = transform.Find("SecondsA").GetComponent<SpriteRenderer>()); }
		}

		/// <summary>
		/// Gets the seconds b.
		/// </summary>
		/// <value>The seconds b.</value>
		public SpriteRenderer SecondsB
		{
			get { return _secondsB ?? (_secondsB = transform.Find("SecondsB").GetComponent<SpriteRenderer>()); }
		}

		protected void Update() {
			// Sprites are changed only when Time has moved by at least 0.01, so a steady value
			// costs nothing per frame.
			if (Math.Abs(_currentTime - Time) < 0.01f)
			{
				return;
			}
			_currentTime = Time;

			// The cast truncates before dividing: 125.7 gives 2 minutes and 5 seconds, shown as
			// 02:05.
			int minutes = (int)_currentTime / 60;
			int seconds = (int)_currentTime % 60;

			// The % 10 keeps the index within 0 to 9; minutes of 100 or more only show their last
			// two digits.
			MinutesA.sprite = DigitSprites[(minutes / 10) % 10];
			MinutesB.sprite = DigitSprites[(minutes % 10)];
			SecondsA.sprite = DigitSprites[(seconds / 10) % 10];
			SecondsB.sprite = DigitSprites[(seconds % 10)];
		}
	}
}
