using System;
using Xunit;

public class VersionTests
{
	[Fact]
	public void AppVersionCopiesAndPrintsItsParts()
	{
		AppVersion version = new AppVersion(new AppVersion(new Version(1, 2, 3, 4)));
		Assert.Equal("1.2.3.4", version.ToString());
		// A missing fourth part prints as 0.
		Assert.Equal("5.6.7.0", new AppVersion(5, 6, 7).ToString());
		// The trial always ends exactly 32767 days after its start.
		Assert.Equal(TrialPolicy.GetStartDate().AddDays(32767), TrialPolicy.GetEndDate());
	}
}
