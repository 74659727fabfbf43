/*
 * A clickable tag: pressing the mouse flashes an overlay sprite from full alpha to zero over
 * BlinkTime and plays the AudioSource, and releasing it raises Click. The child objects Tag and
 * Overlay are found by name and cached.
 */
using System;
using UnityEngine;
using Scripts.Effects;
using Scripts.Helpers;

namespace Scripts.Menu
{
	[ExecuteInEditMode]
	public class PriceTag : MonoBehaviour
	{
		public Sprite PriceTagSprite;
		public Sprite OverlaySprite;

		private SpriteRenderer _tag;
		private SpriteRenderer _overlay;
		private AudioSource _audio;

		public float BlinkTime = 0.3f;

		public event Action Click;

		protected SpriteRenderer Tag
		{
			get { return _tag ?? (_tag = transform.Find("Tag").GetComponent<SpriteRenderer>()); }
		}

		protected SpriteRenderer Overlay
		{
			get { return _overlay ?? (_overlay = transform.Find("Overlay").GetComponent<SpriteRenderer>()); }
		}

		protected AudioSource Audio
		{
			get { return _audio ?? (_audio = GetComponent<AudioSource>()); }
		}

		protected void Awake()
		{
			Tag.sprite = PriceTagSprite;
		}

		protected void OnEnable()
		{
			// Stops any running fade and hides the overlay, so a blink cut off by disabling does
			// not leave the overlay visible when the tag is enabled again.
			AnimateSpriteAlpha.StopAll(Overlay.gameObject);
			Overlay.SetAlpha(0);

		}

		protected void OnMouseDown()
		{
			Blink();
			Audio.Play();
		}

		protected void OnMouseUp()
		{
			if (Click != null) { Click(); }
		}

		private void Blink()
		{
			if (Overlay != null)
			{
				AnimateSpriteAlpha.Start(
					Overlay.gameObject,
					1,
					0,
					Interpolate.EaseType.EaseInOutSine,
					BlinkTime,
					null,
					true);
			}
		}
	}
}
