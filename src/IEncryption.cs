namespace Scripts {
	/// <summary>
	/// Encryption.
	/// </summary>
	public interface IEncryption {
		/// <summary>
		/// Encrypt the specified plainText and password.
		/// </summary>
		/// <param name="plainText">Plain text.</param>
		/// <param name="password">Password.</param>
		string Encrypt(string plainText, string password);

		/// <summary>
		/// Tries to decrypt the specified cipherText and password.
		/// </summary>
		/// <returns>The decrypt.</returns>
		/// <param name="cipherText">Cipher text.</param>
		/// <param name="password">Password.</param>
		/// <param name="plainText">Plain text.</param>
		bool TryDecrypt(string cipherText, string password, out string plainText);
	}
}
