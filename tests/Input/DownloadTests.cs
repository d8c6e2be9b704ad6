using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CytaVan.Utils;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DownloadTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "download-" + Guid.NewGuid().ToString("N"));
    private readonly TaskCompletionSource<string> _done = new TaskCompletionSource<string>();
    private readonly List<long> _progress = new List<long>();
    private long _total;

    public DownloadTests()
    {
        EngineHost.Start(Scene.ResourcesFolder, _folder, null);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // Serves the bytes, from the start of a "bytes=N-" range when one is asked for.
    private static HttpListener Serve(byte[] content, string prefix, List<string> ranges)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string range = context.Request.Headers["Range"];
                int from = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
                lock (ranges)
                {
                    ranges.Add(range);
                }
                context.Response.StatusCode = range == null ? 200 : 206;
                context.Response.ContentLength64 = content.Length - from;
                try
                {
                    context.Response.OutputStream.Write(content, from, content.Length - from);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The size probe closes without reading the body.
                }
            }
        });
        return listener;
    }

    private void Download(string url)
    {
        NetworkService.DownloadFileWithContinue(url, _folder, "level.bundle",
            path => _done.TrySetResult(path),
            error => _done.TrySetException(new Exception(error)),
            (got, total) => { lock (_progress) { _progress.Add(got); _total = total; } });
    }

    [Fact]
    public void PartialFileIsResumedToTheWholeFileWithProgress()
    {
        byte[] content = new byte[20000];
        new System.Random(7).NextBytes(content);
        Directory.CreateDirectory(_folder);
        File.WriteAllBytes(Path.Combine(_folder, "level.bundle"), content[..6000]);
        string prefix = "http://127.0.0.1:" + FreePort() + "/";
        List<string> ranges = new List<string>();
        using (HttpListener server = Serve(content, prefix, ranges))
        {
            Download(prefix + "level.bundle");
            Assert.True(_done.Task.Wait(TimeSpan.FromSeconds(20)));
            server.Stop();
        }

        Assert.Equal(_folder + "/level.bundle", _done.Task.Result);
        Assert.Equal(content, File.ReadAllBytes(Path.Combine(_folder, "level.bundle")));
        Assert.Contains("bytes=6000-", ranges);
        Assert.True(_progress[0] > 6000);
        Assert.Equal(new long[] { 20000, 20000 }, new[] { _progress[_progress.Count - 1], _total });
    }

    [Fact]
    public void DownloadWithNothingAnsweringReportsItsError()
    {
        Download("http://127.0.0.1:" + FreePort() + "/level.bundle");

        AggregateException failed = Assert.Throws<AggregateException>(() => _done.Task.Wait(TimeSpan.FromSeconds(20)));
        Assert.StartsWith("System.Net.WebException", failed.InnerException.Message);
        Assert.Empty(_progress);
    }
}
