/*
 * Converts between a product id plus expiry date and an eight-character license key. Pack lays out
 * five bytes: the product id in bytes 0–1, the day count from a fixed base date in bytes 2–3, and
 * in byte 4 the low eight bits of the sum of the first four bytes. GenerateKey splits those 40
 * bits into eight 5-bit groups, each picking one character of an alphabet string from StringTable.
 * TryParseKey reverses this and accepts the key only when the checksum matches.
 */
using System;
using System.Collections;

public sealed class LicenseRecord
{
	private string licenseKey;

	private int productId;

	private DateTime expiryDate;

	public LicenseRecord()
	{
	}

	public string GetLicenseKey()
	{
		return licenseKey;
	}

	private void SetLicenseKey(string value)
	{
		licenseKey = value;
	}

	public int GetProductId()
	{
		return productId;
	}

	public void SetProductId(int value)
	{
		productId = value;
	}

	public DateTime GetExpiryDate()
	{
		return expiryDate;
	}

	public void SetExpiryDate(DateTime value)
	{
		expiryDate = value;
	}

	public static LicenseRecord Parse(string key)
	{
		LicenseRecord record = new LicenseRecord();
		if (record.TryParseKey(key))
		{
			return record;
		}
		return null;
	}

	private static DateTime GetBaseDate()
	{
		return new DateTime(2019, 1, 1);
	}

	private byte[] Pack()
	{
		byte[] array = new byte[5];
		Array.Copy(BitConverter.GetBytes(GetProductId()), 0, array, 0, 2);
		// Fractional days are truncated and the count cast to ushort, so the expiry is stored as
		// whole days after the base date.
		Array.Copy(BitConverter.GetBytes((ushort)(GetExpiryDate() - GetBaseDate()).TotalDays), 0, array, 2, 2);
		byte b = 0;
		for (int i = 0; i < array.Length - 1; i++)
		{
			// Byte addition wraps, so the checksum is the sum modulo 256: bytes 1, 0, 10, 0 give
			// 11.
			b += array[i];
		}
		array[4] = b;
		return array;
	}

	private bool Unpack(byte[] data)
	{
		byte b = 0;
		// For the five-byte arrays used here, data.Length - 1 is 4, matching the range Pack sums.
		for (int i = 0; i < data.Length - 1; i++)
		{
			b += data[i];
		}
		if (b != data[4])
		{
			return false;
		}
		SetProductId(BitConverter.ToInt16(data, 0));
		ushort days = BitConverter.ToUInt16(data, 2);
		DateTime baseDate = GetBaseDate();
		SetExpiryDate(baseDate.AddDays(days));
		return true;
	}

	public bool GenerateKey()
	{
		SetLicenseKey(string.Empty);
		BitArray bitArray = new BitArray(Pack());
		string text = string.Empty;
		int num = 0;
		// BitArray numbers bits from the least significant bit of byte 0 upward. Each 5-bit group
		// is read with its first bit as the most significant, so bits 1,0,0,0,0 give index 16.
		for (int i = 0; i < 8; i++)
		{
			int num2 = 0;
			for (int j = 0; j < 5; j++)
			{
				num2 *= 2;
				num2 += (bitArray.Get(num++) ? 1 : 0);
			}
			text += StringTable.Get(510254675).Substring(num2, 1);
		}
		SetLicenseKey(text);
		return true;
	}

	public bool TryParseKey(string key)
	{
		SetLicenseKey(string.Empty);
		if (key.Length != 8)
		{
			return false;
		}
		BitArray bitArray = new BitArray(40);
		int num = 0;
		for (int i = 0; i < 8; i++)
		{
			// num starts at the last bit of group i and counts down, placing the index's low bit
			// there first; this mirrors GenerateKey's most-significant-first reading.
			num = i * 5 + 4;
			int num2 = StringTable.Get(510254675).IndexOf(key.Substring(i, 1));
			if (num2 < 0)
			{
				return false;
			}
			for (int j = 0; j < 5; j++)
			{
				bitArray[num--] = ((num2 & 1) == 1);
				num2 /= 2;
			}
		}
		byte[] array = new byte[5];
		bitArray.CopyTo(array, 0);
		if (Unpack(array))
		{
			SetLicenseKey(key);
			return true;
		}
		return false;
	}
}
