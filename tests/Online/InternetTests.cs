/*
 * Runs the connection check, the stored unique ID and a plain request on the Android-set engine
 * from Online.Start, with each frame advancing 0.1 s.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using CytaVan.Utils;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InternetTests
{
    [Fact]
    public void TheCheck_FindsTheConnectionWhileItsServerAnswers_LosesItWhenNoneDoes_AndTellsAfterEachCheck()
    {
        Online.Start();
        LocalWebServer server = new LocalWebServer(Encoding.UTF8.GetBytes("ok"));
        EngineHost.SetWebServer("127.0.0.1", server.Port);
        int appeared = 0;
        int lost = 0;
        CheckInternetService internet = CheckInternetService.Instance;
        internet.onInternetConnectionAppear += () => appeared++;
        internet.onInternetConnectionLost += () => lost++;

        // Two frames in, the first check has reached the server once and reported the connection.
        Online.Frames(2);
        Assert.True(internet.IsInternetAvailable);
        Assert.Equal(1, appeared);
        Assert.Equal(1, server.Requests);

        // One check every two seconds, each one told.
        Online.Frames(50);
        // By now 52 frames have run, which is 5.2 s. Checks near 0, 2 and 4 s give 3 appear
        // events, since every successful check is reported, not only a change.
        Assert.Equal(3, appeared);

        server.Dispose();
        // Within 2.1 s of the server closing, a check fails: lost fires once and appeared stays at
        // 3.
        Online.Frames(21);
        Assert.False(internet.IsInternetAvailable);
        Assert.Equal(1, lost);
        Assert.Equal(3, appeared);
    }

    [Fact]
    public void TheUniqueId_IsMadeAfterAnHourOfPlay_AndKeptForLaterCalls()
    {
        Online.Start();
        // A single frame of 3600 s passes the hour of play before the ID is asked for.
        EngineHost.RunFrames(1, 3600f);

        string id = NetworkService.GetUniqueID();
        Assert.Equal(id, PlayerPrefs.GetString("ID"));
        // A second call returns the same ID, the one saved under the "ID" key.
        Assert.Equal(id, NetworkService.GetUniqueID());
    }

    [Fact]
    public void ASimpleRequest_GivesTheAnswersText()
    {
        Online.Start();
        using (LocalWebServer server = new LocalWebServer(Encoding.UTF8.GetBytes("{\"state\":\"ok\"}")))
        {
            string answer = null;
            ManualResetEventSlim done = new ManualResetEventSlim();

            NetworkService.ProceedSimpleRequest("http://127.0.0.1:" + server.Port + "/api", text => { answer = text; done.Set(); }, error => done.Set());

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("{\"state\":\"ok\"}", answer);
        }
    }
}
