/*
 * Asks the player to confirm wiping saved progress, then shows a loading indicator while the reset
 * runs and returns to the settings menu. Enter restores the confirmation view on each visit. A
 * flag blocks repeat resets and Back until the coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.Level;
using Scripts.Menu;
using UnityEngine;

namespace Scripts.Screens
{
	public class MenuResetProgress : GameScreen
	{
		public MainButton MainButton;
		public Sprite Icon;

		private ConfirmMessage _confirmMessage;
		private LoadingIndicator _loadingIndicator;
		private bool _isReseting;

		public override GameScreenGroup Group
		{
			get { return GameScreenGroup.Menu; }
		}

		protected ConfirmMessage ConfirmMessage
		{
			// Includes inactive children, since this message and the indicator get switched off;
			// the result is cached after the first lookup.
			get { return _confirmMessage ?? (_confirmMessage = GetComponentInChildren<ConfirmMessage>(true)); }
		}

		protected LoadingIndicator LoadingIndicator
		{
			get { return _loadingIndicator ?? (_loadingIndicator = GetComponentInChildren<LoadingIndicator>(true)); }
		}

		public override void Enter()
		{
			base.Enter();

			Game.Hud.Show();

			MainButton.Button.Disable();
			MainButton.Button.SetIcon(Icon);
			MainButton.SlideUp();

			ConfirmMessage.gameObject.SetActive(true);
			LoadingIndicator.gameObject.SetActive(false);

			gameObject.SetActive(true);
		}

		public override void Exit()
		{
			gameObject.SetActive(false);
		}

		public override void Back()
		{
			// Ignored mid-reset so the player cannot leave early.
			if (_isReseting) return;

			Game.Navigation.Navigate<MenuSettings>();
		}

		protected void Awake()
		{
			ConfirmMessage.ConfirmButton.Click += ResetProgress;
			ConfirmMessage.CancelButton.Click += Back;
		}

		private void ResetProgress()
		{
			if (_isReseting) return;

			_isReseting = true;

			ConfirmMessage.gameObject.SetActive(false);
			LoadingIndicator.gameObject.SetActive(true);

			StartCoroutine(ResetProgressInternal());
		}

		private IEnumerator ResetProgressInternal()
		{
			Game.PlayerData.ResetProgress();

			// Half-second pause keeps the loading indicator visible before navigating.
			yield return new WaitForSeconds(0.5f);

			Game.Navigation.Navigate<MenuSettings>();

			// Cleared only after navigating, so Back stays blocked throughout.
			_isReseting = false;
		}
	}
}
