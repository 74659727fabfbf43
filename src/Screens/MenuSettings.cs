using Scripts.Level;
using Scripts.Managers;
using Scripts.Menu;
using UnityEngine;

namespace Scripts.Screens
{
    /// <summary>
    /// Settings menu: the sound button turns the sound on or off, the reset button opens the
    /// reset progress screen.
    /// </summary>
    public class MenuSettings : PanelScreen
    {
        public MainButton MainButton;
        public Sprite SoundOnIcon;
        public Sprite SoundOffIcon;

        private SettingsManager _settings;
        private Button _soundButton;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Menu; }
        }

        protected SettingsManager Settings
        {
            get { return _settings ?? (_settings = GetComponentInParent<SettingsManager>()); }
        }

        protected Button SoundButton
        {
            get { return _soundButton ?? (_soundButton = transform.Find("SoundButton").GetComponent<Button>()); }
        }

        public override void Enter()
        {
            base.Enter();
            Game.Hud.Show();

            // The main button has no use here, so it leaves the settings buttons free.
            MainButton.SlideOut();
            ShowSound();
        }

        public override void Back()
        {
            Game.Navigation.Navigate<MenuMain>();
        }

        protected void Awake()
        {
            SoundButton.Click += ToggleSound;
            transform.Find("ResetButton").GetComponent<Button>().Click += () => Game.Navigation.Navigate<MenuResetProgress>();
        }

        private void ToggleSound()
        {
            Settings.IsSoundEnabled = !Settings.IsSoundEnabled;
            Settings.Save();
            ShowSound();
        }

        private void ShowSound()
        {
            SoundButton.SetIcon(Settings.IsSoundEnabled ? SoundOnIcon : SoundOffIcon);
        }
    }
}
