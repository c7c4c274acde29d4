/*
 * Instance form of the anti-cheat prefs: strings are stored obscured in an IEncryptedDataClient and
 * checked when read back. The stored key is the Base64 of the key XOR-ed with CryptoKey. The stored
 * value is the Base64 of one record: the UTF-8 value XOR-ed with CryptoKey + key, then a type byte,
 * a format version byte, the device lock level, a 4-byte hash of the device id (zero when not
 * locked) and a 4-byte SHA-256 prefix of everything before it. A record that does not match its
 * hash, or a store that cannot be read, raises onAlterationDetected; a locked record written on
 * another device raises onPossibleForeignSavesDetected and, when locked Strict, reads as the
 * default. Either way the default value is returned for a record that cannot be trusted.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace DRATEREX.IAP.Base
{
	public class ObscuredPrefs
	{
		public enum DeviceLockLevel : byte
		{
			None,
			Soft,
			Strict
		}

		private const string CryptoKey = "pandaprefs";
		private const byte StringType = 5;
		private const byte FormatVersion = 1;
		private const int HashLength = 4;
		private const int TailLength = 3 + HashLength + HashLength;

		private readonly IEncryptedDataClient _client;

		public DeviceLockLevel lockToDevice = DeviceLockLevel.None;
		public Action onAlterationDetected;
		public Action onPossibleForeignSavesDetected;

		public ObscuredPrefs(IEncryptedDataClient client)
		{
			_client = client;
		}

		public void SetString(string key, string value)
		{
			byte[] payload = Obscure(Encoding.UTF8.GetBytes(value), key);
			byte[] record = new byte[payload.Length + TailLength];
			payload.CopyTo(record, 0);
			record[payload.Length] = StringType;
			record[payload.Length + 1] = FormatVersion;
			record[payload.Length + 2] = (byte)lockToDevice;
			if (lockToDevice != DeviceLockLevel.None)
				DeviceHash().CopyTo(record, payload.Length + 3);
			Hash(record.AsSpan(0, record.Length - HashLength)).CopyTo(record, record.Length - HashLength);

			_client.SetString(EncryptKey(key), Convert.ToBase64String(record));
		}

		public string GetString(string key, string defaultValue = "")
		{
			byte[] record;
			try
			{
				string stored = _client.GetString(EncryptKey(key));
				if (string.IsNullOrEmpty(stored))
					return defaultValue;
				record = Convert.FromBase64String(stored);
			}
			catch (Exception)
			{
				return Altered(defaultValue);
			}

			int payloadLength = record.Length - TailLength;
			if (payloadLength < 0 || record[payloadLength] != StringType ||
				!Hash(record.AsSpan(0, record.Length - HashLength)).AsSpan().SequenceEqual(record.AsSpan(record.Length - HashLength)))
				return Altered(defaultValue);

			var lockLevel = (DeviceLockLevel)record[payloadLength + 2];
			if (lockLevel != DeviceLockLevel.None &&
				!DeviceHash().AsSpan().SequenceEqual(record.AsSpan(payloadLength + 3, HashLength)))
			{
				if (onPossibleForeignSavesDetected != null) onPossibleForeignSavesDetected();
				if (lockLevel == DeviceLockLevel.Strict)
					return defaultValue;
			}

			return Encoding.UTF8.GetString(Obscure(record.AsSpan(0, payloadLength).ToArray(), key));
		}

		private string Altered(string defaultValue)
		{
			if (onAlterationDetected != null) onAlterationDetected();
			return defaultValue;
		}

		private static string EncryptKey(string key)
		{
			return Convert.ToBase64String(Obscure(Encoding.UTF8.GetBytes(key), string.Empty));
		}

		private static byte[] Obscure(byte[] data, string key)
		{
			byte[] mask = Encoding.UTF8.GetBytes(CryptoKey + key);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= mask[i % mask.Length];
			return data;
		}

		private static byte[] DeviceHash()
		{
			return Hash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
		}

		private static byte[] Hash(ReadOnlySpan<byte> data)
		{
			return SHA256.HashData(data).AsSpan(0, HashLength).ToArray();
		}
	}
}
