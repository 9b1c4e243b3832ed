/*
 * Picks a free port by binding a TcpListener to port 0 and releasing it, then starts an
 * HttpListener on that port. A background loop takes one request at a time, runs the handler on it
 * and closes the response, so a handler only sets the status and writes the body. Dispose closes
 * the listener, which makes the pending GetContextAsync throw and ends the loop.
 */
using System.Net;
using System.Net.Sockets;

namespace Valdatix.Companion.Tests.Common;

/// <summary>
/// An HTTP server on 127.0.0.1 that answers each request with the given handler.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener m_listener = new();

    public LoopbackServer(Action<HttpListenerContext> handler)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = new Uri($"http://127.0.0.1:{port}/");
        m_listener.Prefixes.Add(Address.ToString());
        m_listener.Start();
        _ = Task.Run(async () =>
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                // After Dispose closes the listener this call throws, and returning here ends the
                // loop.
                try { context = await m_listener.GetContextAsync(); }
                catch { return; }
                handler(context);
                // Closing the response sends it, so a handler must not close it itself.
                context.Response.Close();
            }
        });
    }

    public Uri Address { get; }

    public static void Answer(HttpListenerContext context, string body, int status = 200)
    {
        context.Response.StatusCode = status;
        var bytes = System.Text.Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(bytes);
    }

    public void Dispose() => m_listener.Close();
}
