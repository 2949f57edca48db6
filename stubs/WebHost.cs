// Plain stand-in for an ASP.NET web server (IIS; Mono's xsp4 stops at start on this Mono, its TLS types
// being gone from Mono.Security): serves one application folder over HTTP with Mono's own System.Web
// hosting (ApplicationHost, HttpRuntime) behind an HttpListener.
//   mono WebHost.exe --root DIR [--port 8080] [--address 127.0.0.1]
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Web;
using System.Web.Hosting;

public class WebHost : MarshalByRefObject
{
	public override object InitializeLifetimeService()
	{
		return null;
	}

	// Runs in the application's domain.
	public void Process(Exchange x)
	{
		HttpRuntime.ProcessRequest(new Request(x));
	}

	static void Main(string[] args)
	{
		string root = ".", address = "127.0.0.1", port = "8080";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--root") root = args[++i];
			else if (args[i] == "--address") address = args[++i];
			else if (args[i] == "--port") port = args[++i];
		}
		root = Path.GetFullPath(root);
		// The application's domain loads this host from the folder's bin.
		string self = Assembly.GetExecutingAssembly().Location, copy = Path.Combine(root, "bin", Path.GetFileName(self));
		Directory.CreateDirectory(Path.GetDirectoryName(copy));
		if (Path.GetFullPath(self) != copy) File.Copy(self, copy, true);
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://" + address + ":" + port + "/");
		listener.Start();
		Console.WriteLine("Serving " + root + " on http://" + address + ":" + port + "/");
		WebHost host = null;
		// Requests are taken and processed one at a time on this thread, unlike IIS, which serves
		// requests concurrently.
		while (true)
		{
			Exchange x = new Exchange(listener.GetContext());
			try
			{
				if (host == null) host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", root);
				host.Process(x);
			}
			catch (AppDomainUnloadedException)
			{
				// The application restarted (e.g. its web.config changed): start it again.
				host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", root);
				host.Process(x);
			}
		}
	}
}

// One request and its response, used by reference from the application's domain.
public class Exchange : MarshalByRefObject
{
	HttpListenerContext c;
	byte[] body;

	public Exchange(HttpListenerContext c)
	{
		this.c = c;
		MemoryStream ms = new MemoryStream();
		c.Request.InputStream.CopyTo(ms);
		body = ms.ToArray();
	}

	public override object InitializeLifetimeService()
	{
		return null;
	}

	public string Verb { get { return c.Request.HttpMethod; } }
	public string Path { get { return Uri.UnescapeDataString(c.Request.Url.AbsolutePath); } }
	public string Query { get { return c.Request.Url.Query.TrimStart('?'); } }
	public string Version { get { return "HTTP/" + c.Request.ProtocolVersion; } }
	public string RemoteAddress { get { return c.Request.RemoteEndPoint.Address.ToString(); } }
	public int LocalPort { get { return c.Request.LocalEndPoint.Port; } }
	public byte[] Body { get { return body; } }

	public string Header(string name)
	{
		return c.Request.Headers[name];
	}

	public string[][] Headers()
	{
		string[][] all = new string[c.Request.Headers.Count][];
		for (int i = 0; i < all.Length; i++)
			all[i] = new string[] { c.Request.Headers.GetKey(i), c.Request.Headers.Get(i) };
		return all;
	}

	public void Status(int code, string description)
	{
		c.Response.StatusCode = code;
		c.Response.StatusDescription = description;
	}

	public void Header(string name, string value)
	{
		if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
			c.Response.ContentLength64 = long.Parse(value);
		else if (!name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && !name.Equals("Connection", StringComparison.OrdinalIgnoreCase))
			c.Response.AppendHeader(name, value);
	}

	public void Write(byte[] data, int length)
	{
		c.Response.OutputStream.Write(data, 0, length);
	}

	public void End()
	{
		c.Response.Close();
		RemotingServices.Disconnect(this);
	}
}

// The request as HttpRuntime reads it, passed to the Exchange.
class Request : SimpleWorkerRequest
{
	Exchange x;
	string path;

	public Request(Exchange x) : base("", "", TextWriter.Null)
	{
		this.x = x;
		path = x.Path;
	}

	public override string GetHttpVerbName() { return x.Verb; }
	public override string GetHttpVersion() { return x.Version; }
	public override string GetUriPath() { return path; }
	public override string GetFilePath() { return path; }
	/// <summary>
	/// Path info is always empty here, so a URL such as /a.asmx/GetVersion maps wholly to the file
	/// path, whereas IIS puts the part after the handler's file into PathInfo.
	/// </summary>
	public override string GetPathInfo() { return ""; }
	public override string GetFilePathTranslated() { return System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/')); }
	public override string GetRawUrl() { string q = x.Query; return q == "" ? path : path + "?" + q; }
	public override string GetQueryString() { return x.Query; }
	public override string GetRemoteAddress() { return x.RemoteAddress; }
	public override int GetLocalPort() { return x.LocalPort; }
	public override string GetKnownRequestHeader(int index) { return x.Header(GetKnownRequestHeaderName(index)); }
	public override string GetUnknownRequestHeader(string name) { return x.Header(name); }
	public override string[][] GetUnknownRequestHeaders() { return x.Headers(); }
	public override byte[] GetPreloadedEntityBody() { return x.Body; }
	/// <summary>
	/// The whole request body is read into memory in Exchange before processing, unlike IIS, which
	/// may preload only part of it.
	/// </summary>
	public override bool IsEntireEntityBodyIsPreloaded() { return true; }
	public override int GetTotalEntityBodyLength() { return x.Body.Length; }
	public override int GetPreloadedEntityBodyLength() { return x.Body.Length; }
	public override void SendStatus(int code, string description) { x.Status(code, description); }
	public override void SendKnownResponseHeader(int index, string value) { x.Header(GetKnownResponseHeaderName(index), value); }
	public override void SendUnknownResponseHeader(string name, string value) { x.Header(name, value); }
	public override void SendResponseFromMemory(byte[] data, int length) { if (length > 0) x.Write(data, length); }
	public override void SendResponseFromFile(string filename, long offset, long length)
	{
		byte[] all = File.ReadAllBytes(filename), part = new byte[length < 0 ? all.Length - offset : length];
		Array.Copy(all, offset, part, 0, part.Length);
		SendResponseFromMemory(part, part.Length);
	}
	public override void FlushResponse(bool finalFlush) { }
	public override void EndOfRequest() { x.End(); }
}
