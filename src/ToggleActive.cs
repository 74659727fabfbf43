using UnityEngine;

namespace Scripts {
	/// <summary>
	/// Toggle active.
	/// </summary>
	public class ToggleActive : MonoBehaviour {
		private int _index;
		private float _elapsed;

		/// <summary>
		/// The game objects.
		/// </summary>
		public GameObject[] GameObjects;

		/// <summary>
		/// Should we auto switch.
		/// </summary>
		public bool Auto;

		/// <summary>
		/// The auto switching interval.
		/// </summary>
		public float Interval;

		public void Reset() {
			_elapsed = 0;
			_index = 0;
			// GameObjects must contain at least one element, or indexing element 0 throws.
			GameObjects[0].SetActive(true);
			for (int i = 1; i < GameObjects.Length; i++) {
				GameObjects[i].SetActive(false);
			}
		}

		/// <summary>
		/// Toggle.
		/// </summary>
		public void Toggle() {
			GameObjects[_index].SetActive(false);
			// The index wraps back to zero after the last element, so the objects cycle endlessly.
			_index++;
			if (_index >= GameObjects.Length)
			{
				_index = 0;
			}
			GameObjects[_index].SetActive(true);
		}

		/// <summary>
		/// Mono behaviour OnEnable.
		/// </summary>
		protected void OnEnable() {
			Reset();
		}

		/// <summary>
		/// Mono behaviour Update.
		/// </summary>
		protected void Update() {
			if (!Auto)
			{
				return;
			}

			// Subtracting Interval instead of setting _elapsed to zero carries the overshoot into
			// the next interval, keeping the average rate steady.
			if (_elapsed > Interval)
			{
				GameObjects[_index].SetActive(false);
				_elapsed -= Interval;
				_index++;
				if (_index >= GameObjects.Length)
				{
					_index = 0;
				}
				GameObjects[_index].SetActive(true);
			}
			_elapsed += Time.deltaTime;
		}
	}
}
