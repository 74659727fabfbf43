/*
 * Moves this object between DownPosition and UpPosition with an ease-out circular animation
 * lasting SlideTime. Awake places it at DownPosition without animation, so it starts down.
 */
using Scripts.Effects;
using UnityEngine;

namespace Scripts.Menu
{
	public class Lines : MonoBehaviour
	{
		public Vector3 DownPosition = new Vector3(0.0f, 0.0f, 0.0f);
		public Vector3 UpPosition = new Vector3(0.0f, 4.0f, 0.0f);

		public float SlideTime = 1.0f;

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
			gameObject.transform.position = DownPosition;
		}
	}
}
