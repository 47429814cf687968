/*
 * Encrypts and decrypts strings with DES, deriving both the 8-byte key and the IV from one secret
 * and carrying the ciphertext as Base64.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class KeyChainCrypto
{
	
	/// <summary>
	/// The key takes the secret's UTF-8 bytes in order, padded with the last byte; the IV takes
	/// them in reverse, padded with the first byte. Secret "abc" gives key abcccccc and IV
	/// cbaaaaaa; an empty secret throws IndexOutOfRangeException.
	/// </summary>
	private static void GetKeys (string secret, out byte[] key, out byte[] iv)
	{
		byte[] secret_buf = Encoding.UTF8.GetBytes (secret);
		
		key = new byte[8];
		iv = new byte[8];
		
		for (int i = 0; i < key.Length; i++)
		{
			if (secret_buf.Length <= i)
			{
				key [i] = secret_buf [secret_buf.Length - 1];
			}
			else
			{
				key [i] = secret_buf [i];
			}
		}
		
		for (int i = 0; i < iv.Length; i++)
		{
			if (((secret_buf.Length - 1) - i) < 0)
			{
				iv [i] = secret_buf [0];
			}
			else
			{
				iv [i] = secret_buf [(secret_buf.Length - 1) - i];
			}
		}
	}

	public static string Crypt (string text, string secret)
	{
		byte[] key;
		byte[] iv;
		
		GetKeys (secret, out key, out iv);
		
		SymmetricAlgorithm des = DES.Create ();
		ICryptoTransform encryptor = des.CreateEncryptor (key, iv);
		
		// Text is encoded as UTF-16, so Decrypt must decode with that same encoding and the same
		// secret.
		byte[] text_buf = Encoding.Unicode.GetBytes (text);
		byte[] encrypted_buf = encryptor.TransformFinalBlock (text_buf, 0, text_buf.Length);
		
		return Convert.ToBase64String (encrypted_buf);
	}

	public static string Decrypt (string text, string secret)
	{
		byte[] key;
		byte[] iv;
		
		GetKeys (secret, out key, out iv);
		
		SymmetricAlgorithm des = DES.Create ();
		ICryptoTransform decryptor = des.CreateDecryptor (key, iv);
		
		byte[] encrypted_buf = Convert.FromBase64String (text);
		byte[] decrypted_buf = decryptor.TransformFinalBlock (encrypted_buf, 0, encrypted_buf.Length);
		
		return Encoding.Unicode.GetString (decrypted_buf);
	}
}
