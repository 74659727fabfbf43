using UnityEngine;

namespace Scripts
{
	/// <summary>
	/// Always keep the device awake.
	/// </summary>
	public class NeverSleep : MonoBehaviour
	{
		protected void Awake()
		{
			// Stops the screen dimming or locking while the game runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}
