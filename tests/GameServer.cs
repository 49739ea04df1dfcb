/*
 * Serves one fixed HTTP answer on a free loopback port and points the GAME_WEB_BASE_URL
 * environment variable at it until disposed. A TcpListener on port 0 gets a free port from the
 * system and is stopped so the HttpListener can take that port. A background task answers the
 * first request and stores its path in RequestedPath for the test to check.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// The game's server is not rebuilt: a test serves one answer on 127.0.0.1 and points the web stand-in's
// setting (GAME_WEB_BASE_URL) at it until disposed.
sealed class GameServer : IDisposable
{
    readonly HttpListener _listener = new HttpListener();

    public string RequestedPath { get; private set; }

    public GameServer(string body)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        Task.Run(async () =>
        {
            // Only one context is awaited, so a second request gets no answer.
            HttpListenerContext context = await _listener.GetContextAsync();
            RequestedPath = context.Request.Url.AbsolutePath;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        });
        Environment.SetEnvironmentVariable("GAME_WEB_BASE_URL", "http://127.0.0.1:" + port);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_WEB_BASE_URL", null);
        _listener.Close();
    }
}
