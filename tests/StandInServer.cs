using System.Configuration;
using System.Net;

// Starts the stand-in licence server once, in this process, on the ServerUrl of the tests' config.
public static class StandInServer
{
	private static readonly object started = new object();

	private static HttpListener listener;

	public static LicenseClient Client()
	{
		// Keeps parallel test classes from starting two listeners on one prefix.
		lock (started)
		{
			if (listener == null)
			{
				ClientSettingsSection settings = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/PluSaasClient.Properties.Settings");
				listener = LicenseServer.Start(settings.Settings.Get("ServerUrl").Value.ValueXml.InnerText);
			}
		}
		LicenseClient client = new LicenseClient();
		client.MarkInitialized();
		// A hung request then fails the test instead of stalling it.
		client.SetTimeout(10);
		return client;
	}
}
