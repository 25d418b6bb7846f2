/*
 * Runs activation, registration, renewal and owner-update exchanges with a license server, and
 * answers local questions about the license held in one shared LicenseHolder. Each operation
 * returns an int: 0 for success, and small fixed codes for local failures (21 not initialized, 2
 * no license, 7 offline, 6 empty or unreadable reply, 30 proxy authentication, 13 unparsable key,
 * 4 expired, 12 unreadable license file, 1 exception). Any other result is the server's
 * ResponseCode cast to int. MarkInitialized must be called before any operation does work.
 * Requests are built as RequestBuffer objects and posted by SendRequest, and the Base64 reply is
 * read through ResponseBuffer in the order its fields arrive.
 */
using PluSaasClient.Properties;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

public sealed class LicenseClient
{
	/// <summary>
	/// Activate, ValidateLocalLicense, RenewLicense, ImportLicense and UpdateOwner reset and reload
	/// this from their token. The getters at the end therefore reflect whichever token was imported
	/// last.
	/// </summary>
	private readonly LicenseHolder holder = new LicenseHolder();

	/// <summary>
	/// Set only through ConfigureProxy and used as the proxy address in SendRequest; the request
	/// URL itself comes from Settings.Default.ServerUrl.
	/// </summary>
	private string serverHost;

	private int serverPort;

	private string proxyUser;

	private string proxyPassword;

	/// <summary>
	/// In seconds; zero or a negative value keeps HttpClient's default timeout.
	/// </summary>
	private int timeout;

	private bool initialized;

	[DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
	private static extern bool InternetGetConnectedState(out int flags, int reserved);

	public LicenseClient()
	{
	}

	/// <summary>
	/// A proxy is used only when both a non-empty host and a positive port are set.
	/// </summary>
	public bool HasServerConfigured()
	{
		if (!string.IsNullOrEmpty(GetServerHost()))
		{
			return GetServerPort() > 0;
		}
		return false;
	}

	public string GetServerHost()
	{
		return serverHost;
	}

	private void SetServerHost(string value)
	{
		serverHost = value;
	}

	public int GetServerPort()
	{
		return serverPort;
	}

	private void SetServerPort(int value)
	{
		serverPort = value;
	}

	public string GetProxyUser()
	{
		return proxyUser;
	}

	private void SetProxyUser(string value)
	{
		proxyUser = value;
	}

	public string GetProxyPassword()
	{
		return proxyPassword;
	}

	private void SetProxyPassword(string value)
	{
		proxyPassword = value;
	}

	public int GetTimeout()
	{
		return timeout;
	}

	public void SetTimeout(int value)
	{
		timeout = value;
	}

	public void ConfigureProxy(string host, int port, string user, string password)
	{
		SetServerHost(host);
		SetServerPort(port);
		SetProxyUser(user);
		SetProxyPassword(password);
	}

	public void MarkInitialized()
	{
		initialized = true;
	}

	/// <summary>
	/// Imports the token and asks the server to activate it. On an Ok reply, it replaces the held
	/// record with the server's license key and stores the owner, note and active flag. The request
	/// carries the file key, the current license key and the machine id, in that order. An empty
	/// machineId means the local hardware id; a null one is sent as written.
	/// </summary>
	public int Activate(string token, string machineId)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510253275), StringTable.Get(510253856), StringTable.Get(510253877), 79);
		if (!initialized)
		{
			return 21;
		}
		holder.ImportToken(token);
		if (!holder.HasLicense())
		{
			return 2;
		}
		if (!IsOnline())
		{
			return 7;
		}
		// Today is captured before the network round trip, so the expiry check uses the date when
		// the call started.
		DateTime today = DateTime.Today;
		RequestBuffer request = new RequestBuffer(RequestKind.Activate, 0);
		request.WriteString(holder.GetLicenseFile().Key());
		request.WriteString(holder.GetLicenseRecord().GetLicenseKey());
		if (machineId == string.Empty)
		{
			machineId = HardwareId.GetMachineId();
		}
		request.WriteString(machineId);
		HttpStatusCode statusCode;
		string reply = SendRequest(request, out statusCode);
		if (string.IsNullOrEmpty(reply) || !BinaryBuffer.IsValidBase64(reply))
		{
			// Code 30 is returned only when no body came back and SendRequest recorded a 407; any
			// other empty or non-Base64 reply gives 6.
			if (string.IsNullOrEmpty(reply) && statusCode == HttpStatusCode.ProxyAuthenticationRequired)
			{
				return 30;
			}
			return 6;
		}
		ResponseBuffer response = new ResponseBuffer(reply);
		if (response.GetStatus() == ResponseCode.Ok)
		{
			// These four reads must follow the order the fields appear in the Ok reply.
			string licenseKey = response.ReadString();
			string owner = response.ReadString();
			string note = response.ReadString();
			bool active = response.ReadBool();
			LicenseRecord record = LicenseRecord.Parse(licenseKey);
			if (record == null)
			{
				return 13;
			}
			// A key expiring today still passes; only an expiry date strictly before today gives
			// 4.
			if (today > record.GetExpiryDate())
			{
				return 4;
			}
			holder.SetLicenseRecord(record);
			holder.SetOwner(owner);
			holder.SetNote(note);
			holder.SetActive(active);
			return 0;
		}
		return (int)response.GetStatus();
	}

	public bool IsOnline()
	{
		// The connection flags returned by the Windows call are ignored; only its boolean result
		// counts.
		return InternetGetConnectedState(out var _, 0);
	}

	public DateTime GetExpiryDate()
	{
		if (!initialized || !holder.HasLicense())
		{
			return DateTime.MinValue;
		}
		return holder.GetLicenseRecord().GetExpiryDate();
	}

	/// <summary>
	/// Checks the token offline. It must decode into a license file and a parseable record whose
	/// expiry is not before today.
	/// </summary>
	public int ValidateLocalLicense(string token)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510253936), StringTable.Get(510253916), StringTable.Get(510253877), 203);
		if (!initialized)
		{
			return 21;
		}
		holder.ImportToken(token);
		if (!holder.HasLicense())
		{
			return 2;
		}
		if (DateTime.Today > holder.GetLicenseRecord().GetExpiryDate())
		{
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// Registers a license for a machine and returns a fresh token through the out parameter on
	/// success. licenseFile may be raw license key text or an existing token: if TryLoadKey rejects
	/// it, the token path is tried, and 12 is returned when both fail. An empty machineId or
	/// machineName defaults to the hardware id or the upper-cased machine name.
	/// </summary>
	public int ActivateWithMachine(string licenseFile, string licenseCode, out string token, string machineId, string machineName)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510253988), StringTable.Get(510254006), StringTable.Get(510253877), 239);
		token = string.Empty;
		if (!initialized)
		{
			return 21;
		}
		if (!IsOnline())
		{
			return 7;
		}
		LicenseKey licenseKey = new LicenseKey();
		if (!licenseKey.TryLoadKey(licenseFile))
		{
			LicenseHolder tokenHolder = new LicenseHolder();
			if (!tokenHolder.ImportToken(licenseFile))
			{
				return 12;
			}
			licenseKey = tokenHolder.GetLicenseFile();
		}
		if (machineName == string.Empty)
		{
			machineName = Environment.MachineName.ToUpper();
		}
		if (machineId == string.Empty)
		{
			machineId = HardwareId.GetMachineId();
		}
		RegistrationData registration = new RegistrationData();
		// Machine id, machine name and the upper-cased user name go into the RegistrationData
		// slots named ProductName, CustomerName and CustomerEmail.
		registration.ProductName(machineId);
		registration.CustomerName(machineName);
		registration.CustomerEmail(Environment.UserName.ToUpper());
		registration.StartDate(DateTime.Now);
		registration.LicenseCode(licenseCode);
		RequestBuffer request = new RequestBuffer(RequestKind.Register, 0);
		request.WriteString(licenseKey.Key());
		registration.WriteTo(request);
		HttpStatusCode statusCode;
		string text = SendRequest(request, out statusCode);
		if (string.IsNullOrEmpty(text) || !BinaryBuffer.IsValidBase64(text))
		{
			if (string.IsNullOrEmpty(text) && statusCode == HttpStatusCode.ProxyAuthenticationRequired)
			{
				return 30;
			}
			return 6;
		}
		ResponseBuffer response = new ResponseBuffer(text);
		if (response.GetStatus() == ResponseCode.Ok)
		{
			LicenseRecord record = LicenseRecord.Parse(response.ReadString());
			if (record == null)
			{
				return 13;
			}
			// The shared holder is changed only after the reply parsed, so a failed registration
			// leaves it as it was.
			holder.SetLicenseFile(licenseKey);
			holder.SetLicenseRecord(record);
			holder.SetOwner(response.ReadString());
			holder.SetNote(response.ReadString());
			// The token encodes only the file key and the license key; owner and note are not part
			// of it.
			token = holder.ExportToken();
			return 0;
		}
		return (int)response.GetStatus();
	}

	/// <summary>
	/// Reports only the server's status for a renew request; the held record is not updated from
	/// the reply.
	/// </summary>
	public int RenewLicense(string token, string machineId)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510253956), StringTable.Get(510254056), StringTable.Get(510253877), 373);
		if (!initialized)
		{
			return 21;
		}
		holder.ImportToken(token);
		if (!holder.HasLicense())
		{
			return 2;
		}
		if (!IsOnline())
		{
			return 7;
		}
		RequestBuffer request = new RequestBuffer(RequestKind.Renew, 0);
		request.WriteString(holder.GetLicenseFile().Key());
		if (machineId == string.Empty)
		{
			machineId = HardwareId.GetMachineId();
		}
		// The machine id default is resolved above but written after the license key, so the field
		// order matches Activate: file key, license key, machine id.
		request.WriteString(holder.GetLicenseRecord().GetLicenseKey());
		request.WriteString(machineId);
		HttpStatusCode statusCode;
		string reply = SendRequest(request, out statusCode);
		if (string.IsNullOrEmpty(reply) || !BinaryBuffer.IsValidBase64(reply))
		{
			if (string.IsNullOrEmpty(reply) && statusCode == HttpStatusCode.ProxyAuthenticationRequired)
			{
				return 30;
			}
			return 6;
		}
		ResponseBuffer response = new ResponseBuffer(reply);
		if (response.GetStatus() == ResponseCode.Ok)
		{
			return 0;
		}
		return (int)response.GetStatus();
	}

	/// <summary>
	/// Replaces the imported token's record with one parsed from licenseKey, without any network
	/// call; any exception is logged and returned as 1.
	/// </summary>
	public int ImportLicense(string licenseKey, string token)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510254072), StringTable.Get(510254029), StringTable.Get(510253877), 448);
		if (!initialized)
		{
			return 21;
		}
		try
		{
			holder.ImportToken(token);
			if (!holder.HasLicense())
			{
				return 2;
			}
			LicenseRecord record = LicenseRecord.Parse(licenseKey);
			if (record == null)
			{
				return 13;
			}
			if (DateTime.Today > record.GetExpiryDate())
			{
				return 4;
			}
			holder.SetLicenseRecord(record);
			return 0;
		}
		catch (Exception ex)
		{
			Logger.Log(LogLevel.Error, ex.Message, StringTable.Get(510254029), StringTable.Get(510253877), 492);
			return 1;
		}
	}

	/// <summary>
	/// Posts the request as Base64 between two fixed strings to Settings.Default.ServerUrl and
	/// returns the body only on HTTP 200; every other outcome returns null. statusCode stays OK
	/// unless a caught failure carries an HTTP response, which is how callers detect a 407.
	/// </summary>
	public string SendRequest(RequestBuffer request, out HttpStatusCode statusCode)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510254042), StringTable.Get(510253609), StringTable.Get(510253877), 505);
		statusCode = HttpStatusCode.OK;
		try
		{
			try
			{
				Logger.Log(LogLevel.Debug, string.Format(StringTable.Get(510253602), HasServerConfigured(), GetServerHost(), GetServerPort()), StringTable.Get(510253609), StringTable.Get(510253877), 510);
				// ServicePointManager is static, so this protocol setting applies to the whole
				// process.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
				string payload = Convert.ToBase64String(request.ToBytes());
				StringContent stringContent = new StringContent(StringTable.Get(510253315) + payload + StringTable.Get(510253333), Encoding.UTF8, StringTable.Get(510253420));
				HttpClient httpClient;
				if (HasServerConfigured())
				{
					HttpClientHandler httpClientHandler = new HttpClientHandler();
					httpClientHandler.UseProxy = true;
					httpClientHandler.Proxy = new WebProxy(string.Format(StringTable.Get(510253578), GetServerHost(), GetServerPort()));
					// Credentials are attached to the proxy only when both user and password are
					// non-empty.
					if (!string.IsNullOrEmpty(GetProxyUser()) && !string.IsNullOrEmpty(GetProxyPassword()))
					{
						httpClientHandler.Proxy.Credentials = new NetworkCredential(GetProxyUser(), GetProxyPassword());
					}
					httpClient = new HttpClient(httpClientHandler);
				}
				else
				{
					httpClient = new HttpClient();
				}
				if (GetTimeout() > 0)
				{
					Logger.Log(LogLevel.Debug, string.Format(StringTable.Get(510253592), GetTimeout()), StringTable.Get(510253609), StringTable.Get(510253877), 537);
					httpClient.Timeout = TimeSpan.FromSeconds(GetTimeout());
				}
				// Blocking on .Result means failures arrive wrapped in AggregateException, which
				// the handler below unpacks.
				HttpResponseMessage result = httpClient.PostAsync(Settings.Default.ServerUrl, stringContent).Result;
				if (result.StatusCode != HttpStatusCode.OK)
				{
					// On a non-200 response only the log records the status; statusCode keeps OK,
					// so callers report 6.
					Logger.Log(LogLevel.Error, string.Format(StringTable.Get(510253678), result.StatusCode), StringTable.Get(510253609), StringTable.Get(510253877), 544);
					return null;
				}
				return result.Content.ReadAsStringAsync().Result;
			}
			catch (AggregateException ex)
			{
				// Unwraps AggregateException, then HttpRequestException, WebException and
				// SocketException, logging the most specific inner message found. The top-level
				// message is already logged once; logged decides whether a second generic line is
				// written when no branch matched.
				bool logged = false;
				Logger.Log(LogLevel.Error, StringTable.Get(510253685) + ex.Message, StringTable.Get(510253609), StringTable.Get(510253877), 553);
				HttpRequestException requestException = ex.InnerException as HttpRequestException;
				if (requestException != null)
				{
					WebException webException = requestException.InnerException as WebException;
					if (webException != null)
					{
						HttpWebResponse response = webException.Response as HttpWebResponse;
						if (response != null)
						{
							// The only place statusCode moves away from OK.
							statusCode = response.StatusCode;
							if (webException.InnerException is SocketException socketException)
							{
								Logger.Log(LogLevel.Error, string.Format(StringTable.Get(510253647), statusCode, socketException.ErrorCode, socketException.Message), StringTable.Get(510253609), StringTable.Get(510253877), 565);
								logged = true;
							}
							else if (webException.InnerException != null)
							{
								Logger.Log(LogLevel.Error, StringTable.Get(510253743) + webException.InnerException.Message, StringTable.Get(510253609), StringTable.Get(510253877), 570);
								logged = true;
							}
						}
						else if (webException.InnerException is SocketException socketError)
						{
							Logger.Log(LogLevel.Error, string.Format(StringTable.Get(510253747), socketError.ErrorCode, socketError.Message), StringTable.Get(510253609), StringTable.Get(510253877), 576);
							logged = true;
						}
						else if (webException.InnerException != null)
						{
							Logger.Log(LogLevel.Error, StringTable.Get(510253723) + webException.InnerException.Message, StringTable.Get(510253609), StringTable.Get(510253877), 581);
							logged = true;
						}
					}
					else if (requestException.InnerException != null)
					{
						Logger.Log(LogLevel.Error, StringTable.Get(510253803) + requestException.InnerException.Message, StringTable.Get(510253609), StringTable.Get(510253877), 587);
						logged = true;
					}
				}
				else if (ex.InnerException != null)
				{
					Logger.Log(LogLevel.Error, StringTable.Get(510253798) + ex.InnerException.Message, StringTable.Get(510253609), StringTable.Get(510253877), 595);
					logged = true;
				}
				if (!logged)
				{
					Logger.Log(LogLevel.Error, StringTable.Get(510253685) + ex.Message, StringTable.Get(510253609), StringTable.Get(510253877), 602);
				}
			}
			catch (Exception ex2)
			{
				Logger.Log(LogLevel.Error, StringTable.Get(510253810) + ex2.Message, StringTable.Get(510253609), StringTable.Get(510253877), 607);
			}
		}
		finally
		{
			Logger.Log(LogLevel.Debug, StringTable.Get(510253773), StringTable.Get(510253609), StringTable.Get(510253877), 611);
		}
		// Reached only after a caught exception, since the try returns on both the 200 and non-200
		// paths.
		return null;
	}

	/// <summary>
	/// Runs a full Activate first and returns its code if it fails. It then re-imports the same
	/// token, which resets owner, note and active flag, and sends the license key, the hardware id
	/// and the new owner. On success only the owner is set again. Unlike the other calls, the
	/// machine id here is always the hardware id.
	/// </summary>
	public int UpdateOwner(string owner, string token)
	{
		Logger.Log(LogLevel.Debug, StringTable.Get(510253784), StringTable.Get(510254368), StringTable.Get(510253877), 624);
		if (!initialized)
		{
			return 21;
		}
		if (!IsOnline())
		{
			return 7;
		}
		int result = Activate(token, string.Empty);
		if (result != 0)
		{
			return result;
		}
		holder.ImportToken(token);
		if (!holder.HasLicense())
		{
			return 2;
		}
		string machineId = HardwareId.GetMachineId();
		RequestBuffer request = new RequestBuffer(RequestKind.UpdateOwner, 0);
		request.WriteString(holder.GetLicenseRecord().GetLicenseKey());
		request.WriteString(machineId);
		request.WriteString(owner);
		HttpStatusCode statusCode;
		string reply = SendRequest(request, out statusCode);
		if (string.IsNullOrEmpty(reply) || !BinaryBuffer.IsValidBase64(reply))
		{
			if (string.IsNullOrEmpty(reply) && statusCode == HttpStatusCode.ProxyAuthenticationRequired)
			{
				return 30;
			}
			return 6;
		}
		ResponseBuffer response = new ResponseBuffer(reply);
		if (response.GetStatus() == ResponseCode.Ok)
		{
			holder.SetOwner(owner);
			return 0;
		}
		return (int)response.GetStatus();
	}

	/// <summary>
	/// Owner, note and active flag are filled only from server replies after the last token import;
	/// otherwise these getters return the empty or false defaults.
	/// </summary>
	public string GetLicensedOwner()
	{
		if (!initialized || !holder.HasLicense())
		{
			return string.Empty;
		}
		return holder.GetOwner();
	}

	public string GetLicenseNote()
	{
		if (!initialized || !holder.HasLicense())
		{
			return string.Empty;
		}
		return holder.GetNote();
	}

	public bool IsLicenseActive()
	{
		if (!initialized || !holder.HasLicense())
		{
			return false;
		}
		return holder.IsActive();
	}

	public string ExportLicenseToken()
	{
		if (!initialized || !holder.HasLicense())
		{
			return string.Empty;
		}
		return holder.ExportToken();
	}
}
