/*
 * Exercises NetworkService.DownloadFileWithContinue against a LocalWebServer. Each test gets its
 * own temp folder and an engine host from the constructor. Download routes the success, error and
 * progress callbacks into a TaskCompletionSource and a progress list. The test then waits up to 20
 * s on that task before checking the file on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CytaVan.Utils;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DownloadTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a fresh folder, and Dispose
    /// deletes it recursively.
    /// </summary>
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

    /// <summary>
    /// The progress list and total are written under a lock, because the callback and the test both
    /// touch them.
    /// </summary>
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
        // 6000 of the 20000 bytes are already on disk, so the request must ask for bytes=6000- and
        // append only the rest.
        File.WriteAllBytes(Path.Combine(_folder, "level.bundle"), content[..6000]);
        List<string> ranges;
        using (LocalWebServer server = new LocalWebServer(content))
        {
            Download("http://127.0.0.1:" + server.Port + "/level.bundle");
            Assert.True(_done.Task.Wait(TimeSpan.FromSeconds(20)));
            ranges = server.Ranges;
        }

        Assert.Equal(_folder + "/level.bundle", _done.Task.Result);
        Assert.Equal(content, File.ReadAllBytes(Path.Combine(_folder, "level.bundle")));
        Assert.Contains("bytes=6000-", ranges);
        // A first progress value above 6000 shows the counts include the bytes already held; the
        // last value and the total both reach 20000.
        Assert.True(_progress[0] > 6000);
        Assert.Equal(new long[] { 20000, 20000 }, new[] { _progress[_progress.Count - 1], _total });
    }

    [Fact]
    public void AnAnswerWithNoLength_IsDownloadedWhole()
    {
        byte[] content = new byte[9000];
        new System.Random(3).NextBytes(content);
        using (LocalWebServer server = new LocalWebServer(content) { NoLength = true })
        {
            Download("http://127.0.0.1:" + server.Port + "/level.bundle");
            Assert.True(_done.Task.Wait(TimeSpan.FromSeconds(20)));
        }

        Assert.Equal(content, File.ReadAllBytes(Path.Combine(_folder, "level.bundle")));
    }

    [Fact]
    public void ADownloadBrokenOff_ReportsItsError_AndLeavesItsFileClosedWithWhatCame()
    {
        byte[] content = new byte[400000];
        using (LocalWebServer server = new LocalWebServer(content) { BreakOff = true })
        {
            Download("http://127.0.0.1:" + server.Port + "/level.bundle");
            // Wait throws AggregateException once the error callback has faulted the task.
            Assert.Throws<AggregateException>(() => _done.Task.Wait(TimeSpan.FromSeconds(20)));
        }

        // Opening with FileShare.None succeeds only if no other handle is still held, so this
        // shows the downloader closed the file. Its length lies strictly between 0 and the full
        // size, because the server sent only half.
        using (FileStream file = new FileStream(Path.Combine(_folder, "level.bundle"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
            Assert.True(file.Length > 0 && file.Length < content.Length);
        }
    }

    [Fact]
    public void DownloadWithNothingAnsweringReportsItsError()
    {
        Download("http://127.0.0.1:" + Online.ClosedPort() + "/level.bundle");

        AggregateException failed = Assert.Throws<AggregateException>(() => _done.Task.Wait(TimeSpan.FromSeconds(20)));
        // The error text starts with the WebException type name, and the progress callback was
        // never reached.
        Assert.StartsWith("System.Net.WebException", failed.InnerException.Message);
        Assert.Empty(_progress);
    }
}
