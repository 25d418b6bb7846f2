using System.Collections.Generic;

public static class StringTable
{
	private static readonly Dictionary<int, string> strings = new Dictionary<int, string>
	{
		{ 510253275, "Checking the licence online" },
		{ 510253304, "PluSaasClient.Properties.Resources" },
		{ 510253315, "{\"request\":\"" },
		{ 510253333, "\"}" },
		{ 510253420, "application/json" },
		{ 510253578, "http://{0}:{1}" },
		{ 510253592, "Timeout: {0} s" },
		{ 510253602, "Proxy configured: {0}, host: {1}, port: {2}" },
		{ 510253609, "SendRequest" },
		{ 510253647, "HTTP status {0}, socket error {1}: {2}" },
		{ 510253678, "The server answered {0}" },
		{ 510253685, "The request failed: " },
		{ 510253723, "Connection error: " },
		{ 510253743, "Web error: " },
		{ 510253747, "Socket error {0}: {1}" },
		{ 510253773, "Request done" },
		{ 510253784, "Changing the licence's owner" },
		{ 510253798, "Error: " },
		{ 510253803, "HTTP request error: " },
		{ 510253810, "Unexpected error: " },
		{ 510253856, "Activate" },
		{ 510253877, "LicenseClient" },
		{ 510253916, "ValidateLocalLicense" },
		{ 510253936, "Checking the licence offline" },
		{ 510253956, "Renewing the licence" },
		{ 510253988, "Registering the licence for this machine" },
		{ 510254006, "ActivateWithMachine" },
		{ 510254029, "ImportLicense" },
		{ 510254042, "Sending a request to the licence server" },
		{ 510254056, "RenewLicense" },
		{ 510254072, "Importing a licence record" },
		{ 510254368, "UpdateOwner" },
		{ 510254675, "23456789ABCDEFGHIJKLMNOPQRSTUVWXYZ" }
	};

	public static string Get(int id)
	{
		// An unknown id throws KeyNotFoundException; there is no fallback text.
		return strings[id];
	}
}
