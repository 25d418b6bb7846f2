using System;

// What an application's start-up does with LicenseClient:
//   Example.exe LICENCE-FILE-KEY LICENCE-CODE   registers this machine's licence online
//   Example.exe SAVED-TOKEN                     checks a saved licence offline
public static class Example
{
	public static void Main(string[] args)
	{
		LicenseClient client = new LicenseClient();
		client.MarkInitialized();
		client.SetTimeout(10);
		if (args.Length == 2)
		{
			string token;
			int result = client.ActivateWithMachine(args[0], args[1], out token, string.Empty, string.Empty);
			Console.WriteLine("ActivateWithMachine: " + result + ", token: " + token);
		}
		else if (args.Length == 1)
		{
			int result = client.ValidateLocalLicense(args[0]);
			Console.WriteLine("ValidateLocalLicense: " + result + ", expires: " + client.GetExpiryDate() + ", owner: " + client.GetLicensedOwner());
		}
		else
		{
			Console.WriteLine("Example.exe LICENCE-FILE-KEY LICENCE-CODE | Example.exe SAVED-TOKEN");
		}
	}
}
