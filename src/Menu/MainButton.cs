/*
 * Moves the button between OutPosition, UpPosition and DownPosition, each slide using the same
 * ease-out circular animation over SlideTime. Awake starts it at OutPosition without animation.
 * The Button property gives the Button component on the same object, fetched once and cached.
 */
using Scripts.Effects;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Menu
{
	public class MainButton : MonoBehaviour
	{
		private Button _button;

		public Vector3 OutPosition = new Vector3(0.0f, 6.0f, 0.0f);
		public Vector3 UpPosition = new Vector3(0.0f, 2.0f, 0.0f);
		public Vector3 DownPosition = new Vector3(0.0f, 0.75f, 0.0f);

		public float SlideTime = 1.0f;

		public Button Button
		{
			get { return _button ?? (_button = GetComponent<Button>()); }
		}

		public void SlideOut()
		{
			AnimatePosition.Start(
				gameObject,
				OutPosition,
				Interpolate.EaseType.EaseOutCirc,
				SlideTime,
				null,
				true);
		}

		public void SlideUp()
		{
			AnimatePosition.Start(
				gameObject,
				UpPosition,
				Interpolate.EaseType.EaseOutCirc,
				SlideTime,
				null,
				true);
		}

		public void SlideDown()
		{
			AnimatePosition.Start(
				gameObject,
				DownPosition,
				Interpolate.EaseType.EaseOutCirc,
				SlideTime,
				null,
				true);
		}

		protected void Awake()
		{
			transform.position = OutPosition;
		}
	}
}
