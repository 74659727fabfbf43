using System;
using Scripts.Effects;
using Scripts.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Scripts
{
	public class Overlay : MonoBehaviour
	{
		public float AspectRatio = 1;
		public Camera Camera { get { return _camera ?? (_camera = transform.Find("Camera").GetComponent<Camera>()); } }
		public int BlurDownsampleDivider = 640;
		public bool OverrideAspectRatio = false;

		private Camera _camera;
		protected Camera RenderCamera { get { return _renderCamera ?? (_renderCamera = transform.Find("RenderCamera").GetComponent<Camera>()); } }
		private Camera _renderCamera;
		protected Canvas Canvas { get { return _canvas ?? (_canvas = GetComponentInChildren<Canvas>(true)); } }
		private Canvas _canvas;
		protected RawImage Image { get { return _image ?? (_image = GetComponentInChildren<RawImage>(true)); } }
		private RawImage _image;
		private bool _isInitialized;
		private RenderTexture _renderTexture;

		public void Render()
		{
			RenderCamera.Render();
		}

		public void FadeIn(float time)
		{
			gameObject.SetActive(true);
			// Reset so the fade always starts from transparent, even after an earlier full show.
			Image.SetAlpha(0);
			AnimateRawImageAlpha.Start(Image.gameObject, 0, 1, Interpolate.EaseType.EaseOutCirc, time);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		protected void Awake()
		{
			if (OverrideAspectRatio)
			{
				// Runs before the render texture is created, because that texture takes its size
				// from RenderCamera's pixel rect. Example: a 4:3 screen (1.333) with AspectRatio 2
				// gives rect height 0.667 and y 0.167.
				var screenAspect = 1f * Screen.width / Screen.height;
				var rect = new Rect();
				rect.width = 1; // Only crop height
				rect.height = screenAspect / AspectRatio;
				rect.x = 0; // Don't crop horizontally
				rect.y = (1 - rect.height) / 2; // Crop vertically from both sides
				RenderCamera.aspect = AspectRatio;
				RenderCamera.rect = rect;
			}
			
			// this is our target image the camera will render into
			var renderTexture = _renderTexture = new RenderTexture(RenderCamera.pixelWidth, RenderCamera.pixelHeight, 16);
			renderTexture.Create();

			// assign to UI element
			Image.texture = renderTexture;

			// camera's aspect ratio won't update in editor while playing unless we manually update rect size
			var height = 2 * RenderCamera.orthographicSize;
			var width = height * RenderCamera.aspect;
			var targetSize = new Vector2(width, height);
			Canvas.GetComponent<RectTransform>().sizeDelta = targetSize;
			Image.GetComponent<RectTransform>().sizeDelta = targetSize;

			// update downsample resolution, which is proportional to screen height
			var blur = RenderCamera.GetComponent<BlurOptimized>();
			// Integer division, so blur strength rises in steps: 1080/640 = 1, 1440/640 = 2, and
			// 480/640 = 0 is raised to 1. A divider of 0 throws.
			blur.downsample = Math.Max(1, Screen.height / BlurDownsampleDivider);

			Image.SetAlpha(1);

			// render the camera into texture every frame
			RenderCamera.targetTexture = renderTexture;
		}

		protected void Update()
		{
			// Only the first Update renders and then hides the overlay; Show and FadeIn later
			// display that stored frame.
			if (_isInitialized)
				return;

			_isInitialized = true;

			// disable and render into texture once to apply proper dynamic blur especially on mobile
			Render();
			gameObject.SetActive(false);
		}

		protected void OnDestroy()
		{
			// The render texture made in Awake goes with the overlay.
			Destroy(_renderTexture);
		}
	}
}
