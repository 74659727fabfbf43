using UnityEngine;

namespace Scripts {
	/// <summary>
	/// Swipe controller.
	/// </summary>
	public class SwipeController : MonoBehaviour {
		/// <summary>
		/// The threshold.
		/// </summary>
		public float Threshold;

		/// <summary>
		/// The reference vector the angle is measured from.
		/// </summary>
		public Vector2 AngleReferenceVector = Vector2.right;

		/// <summary>
		/// Finish on threshold.
		/// </summary>
		public bool FinishOnThreshold;

		private bool _isDown;
		private bool _hasFinished;

		private Vector3 _downPosition;
		private Vector3 _upPosition;

		/// <summary>
		/// Gets a value indicating whether this <see cref="Scripts.SwipeController"/> has swiped.
		/// </summary>
		/// <value><c>true</c> if this <see cref="Scripts.SwipeController"/> has swiped; otherwise, <c>false</c>.</value>
		public bool HasSwiped {
			get;
			private set;
		}

		/// <summary>
		/// Gets the swipe start.
		/// </summary>
		/// <value>The swipe start.</value>
		public Vector2 StartVector {
			get;
			private set;
		}

		/// <summary>
		/// Gets the swipe direction.
		/// </summary>
		/// <value>The swipe direction.</value>
		public Vector2 DirectionVector {
			get;
			private set;
		}

		/// <summary>
		/// Gets the angle.
		/// </summary>
		/// <value>The angle.</value>
		public float Angle {
			get;
			private set;
		}

		/// <summary>
		/// Mono behaviour OnEnable.
		/// </summary>
		protected void OnEnable() {
			StartVector = Vector2.zero;
			DirectionVector = Vector2.zero;
			HasSwiped = false;
			Angle = 0f;

			_isDown = false;
			_hasFinished = false;
		}

		/// <summary>
		/// Mono behaviour Update.
		/// </summary>
		protected void Update() {
			// The outputs are cleared every frame, so HasSwiped is true only in the single frame
			// where the swipe completes.
			StartVector = Vector2.zero;
			DirectionVector = Vector2.zero;
			HasSwiped = false;
			Angle = 0f;

			if (IsTouching())
			{
				if (_isDown == false)
				{
					_downPosition = GetWorldInputPosition();
					_upPosition = _downPosition;
					_isDown = true;
					_hasFinished = false;
				}
				else if (_isDown && IsTouching())
				{
					_upPosition = GetWorldInputPosition();
				}
			}

			if (_isDown)
			{
				if (IsTouching() == false)
				{
					_isDown = false;
				}

				Vector3 direction = _upPosition - _downPosition;
				// Threshold is measured in world units, because both positions come through the
				// main camera.
				bool hasSwiped = direction.magnitude > Threshold;

				if (hasSwiped)
				{
					// With FinishOnThreshold the swipe is reported mid-drag once the distance
					// passes Threshold; without it, only when the touch is released.
					if (FinishOnThreshold || !IsTouching())
					{
						// _hasFinished is reset only when a new touch starts, so a drag that keeps
						// going after the threshold is reported once.
						if (!_hasFinished)
						{
							StartVector = _downPosition;
							DirectionVector = direction;
							// This gives the z Euler angle from AngleReferenceVector to the swipe,
							// which lies in 0 to 360 degrees.
							Angle = Quaternion.FromToRotation(AngleReferenceVector, DirectionVector).eulerAngles.z;
							HasSwiped = true;
							_hasFinished = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Is the player touching the screen.
		/// </summary>
		/// <returns>The touching.</returns>
		private bool IsTouching() {
			// Only Android reads touches; every other platform reads the left mouse button.
			if (Application.platform == RuntimePlatform.Android)
			{
				return Input.touchCount > 0;
			}
			return Input.GetMouseButton(0);
		}

		/// <summary>
		/// Gets the world input position.
		/// </summary>
		/// <returns>The world input position.</returns>
		private Vector3 GetWorldInputPosition() {
			return Camera.main.ScreenToWorldPoint(GetInputPosition());
		}

		/// <summary>
		/// Gets the input position.
		/// </summary>
		/// <returns>The input position.</returns>
		private Vector3 GetInputPosition() {
			if (Application.platform == RuntimePlatform.Android)
			{
				return Input.GetTouch(0).position;
			}
			return Input.mousePosition;
		}
	}
}
