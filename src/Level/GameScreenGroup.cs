namespace Scripts.Level {
	/// <summary>
	/// Game screen group.
	/// </summary>
	public enum GameScreenGroup {
		/// <summary>
		/// None.
		/// </summary>
		None = 0,
		/// <summary>
		/// Menu.
		/// </summary>
		Menu = 1,
		/// <summary>
		/// Level.
		/// </summary>
		Level = 2,
	}
}
