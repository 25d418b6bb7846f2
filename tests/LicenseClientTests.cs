using System;
using Xunit;

public class LicenseClientTests
{
	[Fact]
	public void EveryJobAnswers21BeforeMarkInitialized()
	{
		LicenseClient client = new LicenseClient();
		string token = Licenses.ExpiredToken();
		string newToken;
		// Every job answers 21 until MarkInitialized is called, and the expiry date stays
		// DateTime.MinValue.
		Assert.Equal(21, client.Activate(token, "machine"));
		Assert.Equal(21, client.ValidateLocalLicense(token));
		Assert.Equal(21, client.ActivateWithMachine(Licenses.FileKey(LicenseType.Full), "code", out newToken, "machine", "name"));
		Assert.Equal(21, client.RenewLicense(token, "machine"));
		Assert.Equal(21, client.ImportLicense(Licenses.ExpiredRecordKey(), token));
		Assert.Equal(21, client.UpdateOwner("owner", token));
		Assert.Equal(DateTime.MinValue, client.GetExpiryDate());
	}

	[Fact]
	public void ValidateLocalLicenseRefusesGarbageAndExpiredTokens()
	{
		LicenseClient client = new LicenseClient();
		client.MarkInitialized();
		// An unparsable token gives 2.
		Assert.Equal(2, client.ValidateLocalLicense("garbage"));
		string token = Licenses.ExpiredToken();
		// An expired record gives 4, yet its expiry date and token are still kept.
		Assert.Equal(4, client.ValidateLocalLicense(token));
		Assert.Equal(new DateTime(2020, 6, 1), client.GetExpiryDate());
		Assert.Equal(token, client.ExportLicenseToken());
	}

	[Fact]
	public void ImportLicenseRefusesBadAndExpiredRecords()
	{
		LicenseClient client = new LicenseClient();
		client.MarkInitialized();
		string token = Licenses.ExpiredToken();
		Assert.Equal(2, client.ImportLicense(Licenses.ExpiredRecordKey(), "garbage"));
		// A good token with an unparsable record key gives 13.
		Assert.Equal(13, client.ImportLicense("2345678-", token));
		Assert.Equal(4, client.ImportLicense(Licenses.ExpiredRecordKey(), token));
	}
}
