/*
 * Turns save data into XML with XmlSerializer, and protects strings with AES in CBC mode with zero
 * padding, returned as Base64. Encryption and decryption share one cipher setup, so both need the
 * same key and IV strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// セーブデータの変換(XML 化と Rijndael 128 による暗号化)
/// </summary>
public static class GameStateXML
{
	/// <summary>
	/// Rijndael 128(ブロック 16 バイト、CBC、不足分は 0 で埋める)で暗号化し Base64 で返す
	/// </summary>
	public static string EncryptRJ128(string _plainText, string _key, string _iv)
	{
		using (Aes aes = CreateCipher(_key, _iv))
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			byte[] plain = Encoding.UTF8.GetBytes(_plainText);
			// Zero padding rounds the input up to whole 16-byte blocks: 20 bytes of UTF-8 become
			// 32 bytes of ciphertext and 44 Base64 characters. Input that is already a multiple of
			// 16 gets no extra block.
			byte[] encrypted = encryptor.TransformFinalBlock(plain, 0, plain.Length);
			return Convert.ToBase64String(encrypted);
		}
	}

	/// <summary>
	/// EncryptRJ128 の逆。埋めた 0 は文字列の末尾に '\0' として残る
	/// </summary>
	public static string DecryptRJ128(string _cipherText, string _key, string _iv)
	{
		using (Aes aes = CreateCipher(_key, _iv))
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			byte[] encrypted = Convert.FromBase64String(_cipherText);
			byte[] plain = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
			return Encoding.UTF8.GetString(plain);
		}
	}

	private static Aes CreateCipher(string _key, string _iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.Zeros;
		// The UTF-8 byte counts matter here: the key must come to 16, 24 or 32 bytes and the IV to
		// 16, or these setters throw.
		aes.Key = Encoding.UTF8.GetBytes(_key);
		aes.IV = Encoding.UTF8.GetBytes(_iv);
		return aes;
	}

	/// <summary>オブジェクトを XML 文字列にする</summary>
	public static string SerializeObject(object _object, Type _type)
	{
		XmlSerializer serializer = new XmlSerializer(_type);
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, _object);
			return writer.ToString();
		}
	}

	/// <summary>XML 文字列からオブジェクトを作る</summary>
	public static object DeserializeObject(string _xml, Type _type)
	{
		XmlSerializer serializer = new XmlSerializer(_type);
		using (StringReader reader = new StringReader(_xml))
		{
			return serializer.Deserialize(reader);
		}
	}
}
