namespace Scripts {
	/// <summary>
	/// Resetable.
	/// </summary>
	public interface IResetable {
		/// <summary>
		/// Reset this instance.
		/// </summary>
		void Reset();
	}
}
