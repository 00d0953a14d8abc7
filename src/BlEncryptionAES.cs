/*
 * Encrypt256 and Decrypt256 are inverses. Decrypt256 checks the HMAC over the IV and ciphertext
 * before it decrypts anything, and it returns null instead of throwing on short, tampered or
 * wrongly keyed input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// AES-256 (CBC, PKCS7) 암호화. 키 문자열의 SHA-256 을 암호 키로, "mac" 을 붙인 SHA-256 을 HMAC 키로 쓴다.
// 결과: IV(16) + 암호문 + HMAC-SHA256(IV + 암호문)(32).
// Decrypt256 은 키가 틀리거나 데이터가 손상되면 null 을 돌려준다.
public static class BlEncryptionAES
{
	#region Members
	private const int ivSize = 16;
	private const int macSize = 32;
	#endregion

	#region Functions
	public static byte[] Encrypt256(byte[] source, string key)
	{
		using (Aes aes = CreateAes(key))
		{
			// Each call gets a fresh random IV, so equal inputs encrypt to different outputs.
			aes.GenerateIV();
			byte[] cipher;
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				cipher = encryptor.TransformFinalBlock(source, 0, source.Length);
			}

			byte[] result = new byte[ivSize + cipher.Length + macSize];
			Buffer.BlockCopy(aes.IV, 0, result, 0, ivSize);
			Buffer.BlockCopy(cipher, 0, result, ivSize, cipher.Length);
			// The tag covers only the first ivSize + cipher.Length bytes, the IV and ciphertext
			// already copied in, and not the still-empty tag slot.
			byte[] mac = Mac(result, ivSize + cipher.Length, key);
			Buffer.BlockCopy(mac, 0, result, ivSize + cipher.Length, macSize);
			return result;
		}
	}

	public static byte[] Decrypt256(byte[] source, string key)
	{
		// The minimum is 64 bytes: the IV, at least one 16-byte AES block (PKCS7 always pads), and
		// the tag.
		if (source == null || source.Length < ivSize + 16 + macSize)
		{
			return null;
		}

		int bodyLength = source.Length - macSize;
		byte[] mac = Mac(source, bodyLength, key);
		// Compares the computed tag with the stored last 32 bytes in constant time.
		if (!CryptographicOperations.FixedTimeEquals(new ReadOnlySpan<byte>(mac), new ReadOnlySpan<byte>(source, bodyLength, macSize)))
		{
			return null;
		}

		try
		{
			using (Aes aes = CreateAes(key))
			{
				byte[] iv = new byte[ivSize];
				Buffer.BlockCopy(source, 0, iv, 0, ivSize);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					// Decrypts only the bytes between the IV and the tag.
					return decryptor.TransformFinalBlock(source, ivSize, bodyLength - ivSize);
				}
			}
		}
		catch (CryptographicException)
		{
			return null;
		}
	}

	private static Aes CreateAes(string key)
	{
		Aes aes = Aes.Create();
		aes.KeySize = 256;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Hash(key);
		return aes;
	}

	private static byte[] Mac(byte[] data, int length, string key)
	{
		using (HMACSHA256 hmac = new HMACSHA256(Hash(key + "mac")))
		{
			return hmac.ComputeHash(data, 0, length);
		}
	}

	private static byte[] Hash(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
		}
	}
	#endregion
}
