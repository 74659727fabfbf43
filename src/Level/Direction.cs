namespace Scripts.Level {
	/// <summary>
	/// Direction.
	/// </summary>
	public enum Direction {
		/// <summary>
		/// None.
		/// </summary>
		None = 0,
		/// <summary>
		/// The up left direction.
		/// </summary>
		UpLeft = 1,
		/// <summary>
		/// The up direction.
		/// </summary>
		Up = 2,
		/// <summary>
		/// The up right direction.
		/// </summary>
		UpRight = 4,
		/// <summary>
		/// The down left direction.
		/// </summary>
		DownLeft = 8,
		/// <summary>
		/// The down direction.
		/// </summary>
		Down = 16,
		/// <summary>
		/// The down right direction.
		/// </summary>
		DownRight = 32,
	}
}
