/*
 * Slides this object between OutPosition and InPosition over SlideTile seconds with an ease-out
 * circular curve. Awake puts it at OutPosition, and it stays there until SlideIn is called.
 */
using Scripts.Effects;
using UnityEngine;

namespace Scripts.Menu
{
	public class Logo : MonoBehaviour
	{
		public Vector3 OutPosition = new Vector3(0.0f, 6.0f, 0.0f);
		public Vector3 InPosition = new Vector3(0.0f, 3.0f, 0.0f);

		public float SlideTile = 1.0f;

		public void SlideOut()
		{
			AnimatePosition.Start(
				gameObject,
				OutPosition,
				Interpolate.EaseType.EaseOutCirc,
				SlideTile,
				null,
				true);
		}

		public void SlideIn()
		{
			AnimatePosition.Start(
				gameObject,
				InPosition,
				Interpolate.EaseType.EaseOutCirc,
				SlideTile,
				null,
				true);
		}

		protected void Awake()
		{
			transform.position = OutPosition;
		}
	}
}
