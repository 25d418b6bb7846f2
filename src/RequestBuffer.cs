/*
 * Builds request messages on BinaryBuffer. The header is a four-byte format code chosen by variant
 * (one value for 0, another otherwise), a one-byte RequestKind and the variant as four bytes;
 * callers then append their own fields. The byte-array constructor reads that header back in the
 * same order into the fields, leaving the position at the first payload field. SendRequestAsync
 * posts like LicenseClient.SendRequest, but without a proxy or timeout, and returns null on any
 * exception.
 */
using PluSaasClient.Properties;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

public sealed class RequestBuffer : BinaryBuffer
{
	private RequestKind requestType;

	private int variant;

	private int formatCode;

	public RequestBuffer(RequestKind kind, int variant = 0)
		: base()
	{
		// This constructor writes the header but does not store it in the fields; only the
		// byte-array constructor fills them.
		if (variant == 0)
		{
			WriteInt32(100001);
		}
		else
		{
			WriteInt32(100007);
		}
		WriteByte((byte)kind);
		WriteInt32(variant);
	}

	public RequestBuffer(byte[] data)
		: base(data)
	{
		SetFormatCode(ReadInt32());
		SetRequestType((RequestKind)ReadByte());
		SetVariant(ReadInt32());
	}

	public static async Task<string> SendRequestAsync(RequestBuffer request)
	{
		try
		{
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
			string payload = Convert.ToBase64String(request.ToBytes());
			StringContent content = new StringContent(StringTable.Get(510253315) + payload + StringTable.Get(510253333), Encoding.UTF8, StringTable.Get(510253420));
			HttpClient httpClient = new HttpClient();
			HttpResponseMessage response = await httpClient.PostAsync(Settings.Default.ServerUrl, content);
			// Returns the body whatever the HTTP status, unlike LicenseClient.SendRequest, which
			// returns it only on 200.
			return await response.Content.ReadAsStringAsync();
		}
		catch (Exception)
		{
		}
		return null;
	}

	public RequestKind GetRequestType()
	{
		return requestType;
	}

	private void SetRequestType(RequestKind value)
	{
		requestType = value;
	}

	public int GetVariant()
	{
		return variant;
	}

	private void SetVariant(int value)
	{
		variant = value;
	}

	public int GetFormatCode()
	{
		return formatCode;
	}

	private void SetFormatCode(int value)
	{
		formatCode = value;
	}
}
