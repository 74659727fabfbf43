namespace Scripts {
	/// <summary>
	/// Anchor type.
	/// </summary>
	public enum AnchorType {
		/// <summary>
		/// Top aligned.
		/// </summary>
		Top,

		/// <summary>
		/// Right aligned.
		/// </summary>
		Right,

		/// <summary>
		/// Left aligned.
		/// </summary>
		Left,

		/// <summary>
		/// Bottom aligned.
		/// </summary>
		Bottom,
	}
}
