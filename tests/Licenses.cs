using System;

// Makes the keys and tokens that the tests use; every licence record has an expiry date already past.
public static class Licenses
{
	public static string FileKey(LicenseType type)
	{
		LicenseKey key = new LicenseKey();
		key.SetProductId(1234);
		key.SetSerialNumber(98765);
		key.SetLicenseType(type);
		return key.BuildKey();
	}

	public static string ExpiredRecordKey()
	{
		LicenseRecord record = new LicenseRecord();
		record.SetProductId(1234);
		// A past date, so every check of these tokens reports expiry (4).
		record.SetExpiryDate(new DateTime(2020, 6, 1));
		record.GenerateKey();
		return record.GetLicenseKey();
	}

	public static string ExpiredToken()
	{
		LicenseKey key = new LicenseKey();
		// The result is not checked here; LicenseKeyTests shows this key loads.
		key.TryLoadKey(FileKey(LicenseType.Full));
		LicenseHolder holder = new LicenseHolder();
		holder.SetLicenseFile(key);
		holder.SetLicenseRecord(LicenseRecord.Parse(ExpiredRecordKey()));
		return holder.ExportToken();
	}
}
