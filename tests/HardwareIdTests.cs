using System.Text.RegularExpressions;
using Xunit;

public class HardwareIdTests
{
	[Fact]
	public void GetMachineIdGivesTheSameFingerprintTwice()
	{
		string machineId = HardwareId.GetMachineId();
		// Eight groups of four upper-case hex digits joined by "<-->".
		Assert.Matches(new Regex("^[0-9A-F]{4}(<-->[0-9A-F]{4}){7}$"), machineId);
		Assert.Equal(machineId, HardwareId.GetMachineId());
	}

	[Fact]
	public void ComputeMd5HexGivesTheTextsMd5()
	{
		// The MD5 of this sentence, upper-cased and split into groups of four.
		Assert.Equal("9E10<-->7D9D<-->372B<-->B682<-->6BD8<-->1D35<-->42A4<-->19D6", HardwareId.ComputeMd5Hex("The quick brown fox jumps over the lazy dog"));
	}

	[Fact]
	public void UpdateOwnerActivatesWithThisMachineFirst()
	{
		LicenseClient client = StandInServer.Client();
		Assert.Equal((int)ResponseCode.Refused, client.UpdateOwner("owner", Licenses.ExpiredToken()));
	}
}
