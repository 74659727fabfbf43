using UnityEngine;
using UnityEngine.UI;

using Scripts.Data.Level;

namespace Scripts.Screens {
	using Level;
	using Menu;

	/// <summary>
	/// Menu screen for unlocking a level.
	/// </summary>
	public class MenuUnlockLevel : GameScreen {
		private LevelNumber _levelNumber;

		/// <summary>
		/// The main button.
		/// </summary>
		public MainButton MainButton;
		/// <summary>
		/// The icon.
		/// </summary>
		public Sprite Icon;
		private ConfirmMessage _confirmMessage;
		private LevelMain _levelMain;

		/// <summary>
		/// Gets the group of the screen.
		/// </summary>
		/// <value>The group.</value>
		public override GameScreenGroup Group {
			get { return GameScreenGroup.Menu; }
		}

		/// <summary>
		/// Gets the confirm message.
		/// </summary>
		/// <value>The confirm message.</value>
		protected ConfirmMessage ConfirmMessage
		{
			get { return _confirmMessage ?? (_confirmMessage = GetComponentInChildren<ConfirmMessage>(true)); }
		}

		/// <summary>
		/// Gets the level main.
		/// </summary>
		/// <value>The level main.</value>
		protected LevelMain LevelMain {
			get { return _levelMain ?? (_levelMain = Game.Navigation.GetScreen<LevelMain>()); }
		}

		/// <summary>
		/// Load the specified levelNumber.
		/// </summary>
		/// <param name="levelNumber">Level number.</param>
		public void Load(LevelNumber levelNumber) {
			_levelNumber = levelNumber;
		}

		/// <summary>
		/// Enter this screen.
		/// </summary>
		public override void Enter() {
			base.Enter();
			Game.Hud.Show();
			MainButton.Button.Disable();
			MainButton.Button.SetIcon(Icon);
			MainButton.SlideUp();
		}

		/// <summary>
		/// Back this screen.
		/// </summary>
		public override void Back() {
			Game.Navigation.Navigate<MenuChapter>();
		}

		/// <summary>
		/// Mono behaviour awake.
		/// </summary>
		protected void Awake() {
			// These handlers are attached once, in Awake, so they are not added again each time
			// the screen is entered.
			ConfirmMessage.ConfirmButton.Click += UnlockLevel;
			ConfirmMessage.CancelButton.Click += Back;
		}

		private void UnlockLevel() {
			if (Game.PlayerData.HasHintsToUnlockLevel) {
				// UnlockLevel can still return false even when HasHintsToUnlockLevel is true; in
				// that case the screen stays open and no level loads.
				if (Game.PlayerData.UnlockLevel(_levelNumber)) {
					LoadLevel();
				}
			} else {
				// With no hints left, this opens the buy screen and passes this method back as its
				// callback, so after a purchase the unlock is tried again.
				Game.Navigation.Navigate<MenuBuy>(x => x.Load(UnlockLevel, Back, true));
			}
		}

		/// <summary>
		/// Loads the level given to Load, the tutorial first when it is due; the menus that start a
		/// level load it through here.
		/// </summary>
		public void LoadLevel() {
			// Skipping while a load is already running stops a second confirm tap from starting
			// another load.
			if (Game.LevelLoader.IsLoading) {
				return;
			}
			// Navigating to the empty menu first takes this screen down before the load starts.
			Game.Navigation.Navigate<MenuEmpty>();

			LevelData levelData;
			LevelNumber? nextLevelNumber;
			// When the tutorial is due, level 0,0 is loaded and the chosen level becomes the next
			// one, so the player plays the tutorial before it.
			if (Game.PlayerData.ShowTutorial == false)
			{
				levelData = Game.GameData.GetLevelData(_levelNumber);
				nextLevelNumber = Game.GameData.GetNextLevel(levelData.LevelNumber);
			}
			else
			{
				levelData = Game.GameData.GetLevelData(LevelNumber.Tutorial);
				nextLevelNumber = _levelNumber;
			}
			
			Game.LevelLoader.Load(levelData, () => {
				Game.Navigation.Navigate<LevelMain>();
			}, nextLevelNumber, false, true);
		}
	}
}
