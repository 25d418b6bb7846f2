// Stand-in for the product's licence server, for tests and the example: it reads each request with the
// library's own RequestBuffer, prints its kind, and refuses it. It never answers Ok.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class LicenseServer
{
	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8787/";
		Start(prefix);
		Console.WriteLine("Stand-in licence server on " + prefix + ", refusing every request");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(string prefix)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Thread thread = new Thread(() => Serve(listener));
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	private static void Serve(HttpListener listener)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = listener.GetContext();
			try
			{
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string start = StringTable.Get(510253315);
				string payload = body.Substring(start.Length, body.Length - start.Length - StringTable.Get(510253333).Length);
				RequestBuffer request = new RequestBuffer(Convert.FromBase64String(payload));
				Console.WriteLine(context.Request.HttpMethod + " " + request.GetRequestType() + ": refused");
				byte[] reply = Encoding.UTF8.GetBytes(new ResponseBuffer(ResponseCode.Refused).ToBase64());
				context.Response.OutputStream.Write(reply, 0, reply.Length);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Bad request: " + ex.Message);
				context.Response.StatusCode = 400;
			}
			context.Response.Close();
		}
	}
}
