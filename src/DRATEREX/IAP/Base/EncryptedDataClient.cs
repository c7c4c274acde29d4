/*
 * A string key-value store kept encrypted in one file. The key file holds a random 256-bit AES key,
 * made on the first write; the data file holds a random 16-byte IV followed by the AES-CBC
 * encryption of the entries as a JSON object. Every write rewrites the whole data file. Without the
 * key file the store counts as empty, so a plain file of an older save is never read as data. A data
 * file that does not decrypt throws CryptographicException (or a JSON error) from every read.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace DRATEREX.IAP.Base
{
	public class EncryptedDataClient : IEncryptedDataClient
	{
		private const int IVLength = 16;

		private readonly string _keyFilePath;
		private readonly string _dataFilePath;

		public EncryptedDataClient(string keyFilePath, string dataFilePath)
		{
			_keyFilePath = keyFilePath;
			_dataFilePath = dataFilePath;
		}

		public void SetString(string key, string value)
		{
			Dictionary<string, string> entries = ReadEntries();
			entries[key] = value;
			WriteEntries(entries);
		}

		public string GetString(string key, string defaultValue = "")
		{
			string value;
			return ReadEntries().TryGetValue(key, out value) ? value : defaultValue;
		}

		public bool HasKey(string key)
		{
			return ReadEntries().ContainsKey(key);
		}

		public void DeleteKey(string key)
		{
			Dictionary<string, string> entries = ReadEntries();
			if (entries.Remove(key))
				WriteEntries(entries);
		}

		private Dictionary<string, string> ReadEntries()
		{
			if (!File.Exists(_keyFilePath) || !File.Exists(_dataFilePath))
				return new Dictionary<string, string>();

			byte[] data = File.ReadAllBytes(_dataFilePath);
			using (Aes aes = CreateAes(File.ReadAllBytes(_keyFilePath)))
			{
				byte[] iv = new byte[IVLength];
				System.Array.Copy(data, iv, IVLength);
				byte[] plain = aes.DecryptCbc(new System.ReadOnlySpan<byte>(data, IVLength, data.Length - IVLength), iv);
				return JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(plain));
			}
		}

		private void WriteEntries(Dictionary<string, string> entries)
		{
			if (!File.Exists(_keyFilePath))
				File.WriteAllBytes(_keyFilePath, RandomNumberGenerator.GetBytes(32));

			using (Aes aes = CreateAes(File.ReadAllBytes(_keyFilePath)))
			{
				byte[] iv = RandomNumberGenerator.GetBytes(IVLength);
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(entries)), iv);
				byte[] data = new byte[IVLength + cipher.Length];
				iv.CopyTo(data, 0);
				cipher.CopyTo(data, IVLength);
				File.WriteAllBytes(_dataFilePath, data);
			}
		}

		private static Aes CreateAes(byte[] key)
		{
			Aes aes = Aes.Create();
			aes.Key = key;
			return aes;
		}
	}
}
