using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

// Starts the engine as an Android device would run the game, on a fresh data folder.
internal static class Online
{
    public static void Start()
    {
        EngineHost.Start(Program.FindResources(), Path.Combine(Path.GetTempPath(), "online-" + Path.GetRandomFileName()), null);
        EngineHost.SetPlatform(RuntimePlatform.Android);
    }

    public static void Frames(int count)
    {
        EngineHost.RunFrames(count, 0.1f);
    }

    // A port of this machine where nothing listens.
    public static int ClosedPort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

// An HTTP server on 127.0.0.1 that answers every request with its content (or the asked range of it).
internal sealed class LocalWebServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly byte[] _content;

    public LocalWebServer(byte[] content)
    {
        _content = content;
        Port = Online.ClosedPort();
        _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    public int Port { get; private set; }

    public int Requests { get; private set; }

    // Answers sent in chunks, with no length; answers broken off halfway.
    public bool NoLength { get; set; }

    public bool BreakOff { get; set; }

    // The Range header of each request, null where none was asked.
    public readonly List<string> Ranges = new List<string>();

    public void Dispose()
    {
        _listener.Close();
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            Requests++;
            try
            {
                int from = 0;
                string range = context.Request.Headers["Range"];
                lock (Ranges)
                {
                    Ranges.Add(range);
                }
                if (range != null && range.StartsWith("bytes="))
                {
                    from = int.Parse(range.Substring(6).TrimEnd('-'));
                    context.Response.StatusCode = 206;
                }
                context.Response.SendChunked = NoLength;
                if (!NoLength)
                {
                    context.Response.ContentLength64 = _content.Length - from;
                }
                if (BreakOff)
                {
                    context.Response.OutputStream.Write(_content, from, (_content.Length - from) / 2);
                    context.Response.OutputStream.Flush();
                    context.Response.Abort();
                    continue;
                }
                context.Response.OutputStream.Write(_content, from, _content.Length - from);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away before the whole answer.
            }
        }
    }
}
