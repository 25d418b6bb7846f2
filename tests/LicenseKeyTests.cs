using System;
using Xunit;

public class LicenseKeyTests
{
	[Theory]
	[InlineData(LicenseType.Full)]
	[InlineData(LicenseType.Trial)]
	public void BuildKeyThenTryLoadKeyGivesBackItsValues(LicenseType type)
	{
		string text = Licenses.FileKey(type);
		LicenseKey key = new LicenseKey();
		Assert.True(key.TryLoadKey(text));
		Assert.Equal(1234, key.GetProductId());
		Assert.Equal(98765, key.GetSerialNumber());
		Assert.Equal(type, key.GetLicenseType());
		// Key() returns exactly the text that was loaded.
		Assert.Equal(text, key.Key());
	}

	[Fact]
	public void TryLoadKeyRefusesBadKeys()
	{
		string text = Licenses.FileKey(LicenseType.Full);
		// Dropping or changing the first character must make the key fail, so that character is
		// checked against the rest.
		Assert.False(new LicenseKey().TryLoadKey(text.Substring(1)));
		Assert.False(new LicenseKey().TryLoadKey("1" + text.Substring(1)));
		// Always differs from the original first character, whichever it was.
		string changed = (text[0] == '2' ? "3" : "2") + text.Substring(1);
		Assert.False(new LicenseKey().TryLoadKey(changed));
	}

	[Fact]
	public void GenerateKeyThenParseGivesBackTheRecord()
	{
		LicenseRecord record = LicenseRecord.Parse(Licenses.ExpiredRecordKey());
		Assert.Equal(1234, record.GetProductId());
		Assert.Equal(new DateTime(2020, 6, 1), record.GetExpiryDate());
		// No dash, or nothing after the dash, gives null rather than throwing.
		Assert.Null(LicenseRecord.Parse("2345678"));
		Assert.Null(LicenseRecord.Parse("2345678-"));
		string text = Licenses.ExpiredRecordKey();
		// A changed first character must also make the record fail to parse.
		Assert.Null(LicenseRecord.Parse((text[0] == '2' ? "3" : "2") + text.Substring(1)));
	}

	[Fact]
	public void ExportTokenThenImportTokenGivesBackBothKeys()
	{
		LicenseHolder holder = new LicenseHolder();
		Assert.True(holder.ImportToken(Licenses.ExpiredToken()));
		Assert.Equal(Licenses.FileKey(LicenseType.Full), holder.GetLicenseFile().Key());
		Assert.Equal(Licenses.ExpiredRecordKey(), holder.GetLicenseRecord().GetLicenseKey());
		Assert.False(holder.ImportToken("not a token"));
		// A failed import leaves the holder with no licence.
		Assert.False(holder.HasLicense());
	}
}
