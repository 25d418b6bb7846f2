using System.Net;
using System.Threading.Tasks;
using Xunit;

public class OnlineTests
{
	[Fact]
	public void ActivateWithMachineIsRefusedByTheServer()
	{
		LicenseClient client = StandInServer.Client();
		string token;
		Assert.Equal((int)ResponseCode.Refused, client.ActivateWithMachine(Licenses.FileKey(LicenseType.Trial), "code", out token, "machine", "name"));
		// On a refusal the out token is empty, not null.
		Assert.Equal(string.Empty, token);
		// Text that is neither a file key nor a token gives 12.
		Assert.Equal(12, client.ActivateWithMachine("neither key nor token", "code", out token, "machine", "name"));
	}

	[Fact]
	public void ActivateAndRenewAreRefusedByTheServer()
	{
		LicenseClient client = StandInServer.Client();
		Assert.Equal((int)ResponseCode.Refused, client.Activate(Licenses.ExpiredToken(), "machine"));
		Assert.Equal((int)ResponseCode.Refused, client.RenewLicense(Licenses.ExpiredToken(), "machine"));
		// An unparsable token gives 2, as ValidateLocalLicense does.
		Assert.Equal(2, client.Activate("garbage", "machine"));
		// After refusals no owner is recorded, and the owner reads as empty rather than null.
		Assert.Equal(string.Empty, client.GetLicensedOwner());
	}

	[Fact]
	public async Task SendRequestReturnsTheServersReply()
	{
		LicenseClient client = StandInServer.Client();
		Assert.True(client.IsOnline());
		Assert.False(client.HasServerConfigured());
		client.ConfigureProxy("proxy", 0, "user", "password");
		// A host with port 0, or a port with no host, leaves HasServerConfigured false.
		Assert.False(client.HasServerConfigured());
		client.ConfigureProxy(string.Empty, 8080, "user", "password");
		Assert.False(client.HasServerConfigured());
		// Resets to no host, port 0 and no credentials before sending.
		client.ConfigureProxy(string.Empty, 0, null, null);
		HttpStatusCode statusCode;
		string reply = client.SendRequest(new RequestBuffer(RequestKind.Activate, 0), out statusCode);
		Assert.Equal(ResponseCode.Refused, new ResponseBuffer(reply).GetStatus());
		// The static async path reaches the same server and is refused the same way.
		string asyncReply = await RequestBuffer.SendRequestAsync(new RequestBuffer(RequestKind.Renew, 0));
		Assert.Equal(ResponseCode.Refused, new ResponseBuffer(asyncReply).GetStatus());
	}
}
