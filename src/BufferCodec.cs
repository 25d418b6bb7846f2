using System.Security.Cryptography;
using System.Text;

public partial class BinaryBuffer
{
	private sealed partial class BufferCodec
	{
		/// <summary>
		/// Sixteen ASCII bytes, so AES-128; both ends must share this key and IV or Decrypt fails.
		/// </summary>
		private static readonly byte[] key = Encoding.ASCII.GetBytes("PluSaasClientKey");

		private static readonly byte[] iv = Encoding.ASCII.GetBytes("BufferCodecIV001");

		public static byte[] Encrypt(byte[] data)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
			{
				return encryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}

		public static byte[] Decrypt(byte[] data)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
			{
				// Input that is not whole 16-byte blocks, or has bad padding, throws
				// CryptographicException.
				return decryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}
}
