namespace Scripts.Managers {
	/// <summary>
	/// Save result.
	/// </summary>
	public struct SaveResult {
		/// <summary>
		/// If the game data has a new high score.
		/// </summary>
		public bool NewHightScore;

		/// <summary>
		/// If the game data has a new best time.
		/// </summary>
		public bool NewBestTime;

		/// <summary>
		/// If the game data has an unlocked level.
		/// </summary>
		public bool UnlockedLevel;
	}
}
