namespace Scripts.Level {
	/// <summary>
	/// Level state.
	/// </summary>
	public enum LevelState {
		/// <summary>
		/// Finished.
		/// </summary>
		Finished = 0,
		/// <summary>
		/// Unfinished.
		/// </summary>
		Unfinished = 1,
		/// <summary>
		/// Unlockable.
		/// </summary>
		Unlockable = 2,
		/// <summary>
		/// Locked.
		/// </summary>
		Locked = 3,
	}
}
