/*
 * Holds one license as a LicenseKey (the license file) paired with a LicenseRecord, plus owner,
 * note and active values that live only in memory. A token is the Base64 form of a BinaryBuffer
 * holding the file key string followed by the license key string. ExportToken writes that pair and
 * ImportToken reads it back. ImportToken clears everything first, so a failed import leaves no
 * license, or a file with no record; HasLicense is false either way.
 */
using System;

public sealed class LicenseHolder
{
	private LicenseKey licenseFile;

	private LicenseRecord licenseRecord;

	private bool active;

	private string owner = string.Empty;

	private string note = string.Empty;

	public LicenseHolder()
	{
	}

	public LicenseKey GetLicenseFile()
	{
		return licenseFile;
	}

	public void SetLicenseFile(LicenseKey value)
	{
		licenseFile = value;
	}

	public LicenseRecord GetLicenseRecord()
	{
		return licenseRecord;
	}

	public void SetLicenseRecord(LicenseRecord value)
	{
		licenseRecord = value;
	}

	public string GetOwner()
	{
		return owner;
	}

	public void SetOwner(string value)
	{
		owner = value;
	}

	public string GetNote()
	{
		return note;
	}

	public void SetNote(string value)
	{
		note = value;
	}

	public bool IsActive()
	{
		return active;
	}

	public void SetActive(bool value)
	{
		active = value;
	}

	public void Reset()
	{
		SetLicenseFile(null);
		SetLicenseRecord(null);
		SetOwner(string.Empty);
		SetNote(string.Empty);
		SetActive(false);
	}

	public bool HasLicense()
	{
		if (GetLicenseFile() == null)
		{
			return false;
		}
		if (GetLicenseRecord() == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Call only when HasLicense is true, since both parts are read to build the token.
	/// </summary>
	public string ExportToken()
	{
		return Convert.ToBase64String(SerializeToken());
	}

	public bool ImportToken(string token)
	{
		Reset();
		try
		{
			byte[] array = Convert.FromBase64String(token);
			// An empty decoded array, such as from an empty token string, is rejected before a
			// BinaryBuffer is built.
			if (array.Length != 0)
			{
				return ReadToken(array);
			}
			return false;
		}
		catch (Exception)
		{
			return false;
		}
	}

	private byte[] SerializeToken()
	{
		BinaryBuffer buffer = new BinaryBuffer();
		buffer.WriteString(GetLicenseFile().Key());
		buffer.WriteString(GetLicenseRecord().GetLicenseKey());
		return buffer.ToBytes();
	}

	private bool ReadToken(byte[] data)
	{
		// The byte constructor runs BufferCodec.Decrypt, pairing with the Encrypt in
		// SerializeToken's ToBytes.
		BinaryBuffer buffer = new BinaryBuffer(data);
		string keyText = buffer.ReadString();
		LicenseKey key = new LicenseKey();
		if (!key.TryLoadKey(keyText))
		{
			return false;
		}
		// The file is stored before the record is parsed, so a bad record still leaves the file
		// set.
		SetLicenseFile(key);
		LicenseRecord record = LicenseRecord.Parse(buffer.ReadString());
		if (record == null)
		{
			return false;
		}
		SetLicenseRecord(record);
		return true;
	}
}
