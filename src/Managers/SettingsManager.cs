/*
 * Stores the sound on/off choice in PlayerPrefs and applies it to AudioListener.volume, using
 * SoundLevel when sound is on and 0 when it is off. Awake loads the choice, Update applies later
 * changes, and Save must be called to keep them.
 */
using UnityEngine;

namespace Scripts.Managers
{
	public class SettingsManager : MonoBehaviour
	{
		private const string SoundKey = "Sound";

		public bool IsSoundEnabled;
		private bool _previousIsSoundEnabled;

		public float SoundLevel = 1.0f;

		public void Save()
		{
			PlayerPrefs.SetString(SoundKey, IsSoundEnabled.ToString());
		}

		protected void Awake()
		{
			try
			{
				IsSoundEnabled = true;
				if (PlayerPrefs.HasKey(SoundKey))
				{
					// The flag is stored as bool.ToString text, so only "True" reads as enabled; a
					// missing key also means enabled.
					IsSoundEnabled = PlayerPrefs.GetString(SoundKey).Equals(true.ToString());
				}
				_previousIsSoundEnabled = IsSoundEnabled;
				AudioListener.volume = IsSoundEnabled ? SoundLevel : 0.0f;
			}
			catch
			{
				
			}
		}

		protected void Update()
		{
			// Only a change of IsSoundEnabled is detected here; a new SoundLevel alone takes
			// effect at the next toggle.
			if (_previousIsSoundEnabled != IsSoundEnabled)
			{
				AudioListener.volume = IsSoundEnabled ? SoundLevel : 0.0f;
				_previousIsSoundEnabled = IsSoundEnabled;
			}
		}
	}
}
