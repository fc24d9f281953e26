// Stand-in for the game's server (ToolsUtil.SERVER_URL): a small HTTP listener on 127.0.0.1 that
// records each request's form fields and answers plainly. It grants nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Url;
	public readonly List<string> Requests = new List<string>();

	public GameServer()
	{
		// Binding a loopback listener to port 0 makes the OS choose an unused port; the probe is
		// stopped so HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/GameServer/newclient/index.jsp";
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// A background thread, so the serve loop does not keep the process alive on exit.
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				// GetContext blocks until a request arrives; once the listener is stopped or
				// closed it throws, which ends the loop.
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			// Requests is filled on the serve thread, so other threads should take the same lock
			// when reading it.
			lock (Requests)
				Requests.Add(body);
			Console.Error.WriteLine("[server] " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
			// Every request, whatever its path or body, gets the same {"code":0} JSON answer.
			byte[] answer = Encoding.UTF8.GetBytes("{\"code\":0}");
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}
}
