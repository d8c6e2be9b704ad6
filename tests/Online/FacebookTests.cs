/*
 * Tests FacebookController's login, share and invite against FacebookHost, and the gold each pays.
 * The constructor runs before each test: it starts the engine and points its web server at a local
 * server answering one byte. It also subscribes to rewards and creates the internet check. Dispose
 * undoes the subscription and closes the server.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core.Facebook;
using CytaVan.Utils;
using Facebook.Unity;
using Mivezo.App;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FacebookTests : IDisposable
{
    /// <summary>
    /// Every request gets this one-byte answer.
    /// </summary>
    private readonly LocalWebServer _internet = new LocalWebServer(new byte[] { 1 });
    private readonly List<FacebookRewardType> _rewards = new List<FacebookRewardType>();

    public FacebookTests()
    {
        Online.Start();
        EngineHost.SetWebServer("127.0.0.1", _internet.Port);
        // Dispose removes this same handler, so later tests' rewards never reach this list.
        FacebookController.OnRewardSuccess += _rewards.Add;
        // Fetched only to create the service; the two frames let it run.
        CheckInternetService internet = CheckInternetService.Instance;
        Online.Frames(2);
    }

    public void Dispose()
    {
        FacebookController.OnRewardSuccess -= _rewards.Add;
        _internet.Dispose();
    }

    [Fact]
    public void Login_ThenShareAndInvite_RunTheirCallbacks_AndPayTheWalletEachOnce_Saved()
    {
        AppController.Instance.Load();
        Wallet wallet = AppController.Instance.Model.Wallet;
        int gold = wallet.Gold;
        FacebookController facebook = FacebookController.Instance;
        Online.Frames(1);
        FacebookHost.Recipients.Add("friend-1");

        facebook.Login();
        Online.Frames(2);
        facebook.Logout();
        // Logging out and in again pays the login reward once, and the saved model read by
        // AppModel.Load already holds it.
        facebook.Login();
        Online.Frames(2);
        Assert.Equal(gold + FacebookController.ACTION_COST_LOGIN, AppModel.Load().Wallet.Gold);
        facebook.ShareLink();
        Online.Frames(2);
        facebook.Invite();
        Online.Frames(2);
        // A second share posts again, making two posts, but pays no second reward.
        facebook.ShareLink();
        Online.Frames(2);

        Assert.True(facebook.IsLoggedIn());
        Assert.Equal(FacebookHost.UserId, GameServiceContext.FaceBookPlayerID);
        Assert.Equal(new[] { FacebookRewardType.Login, FacebookRewardType.Share, FacebookRewardType.Invite }, _rewards);
        Assert.Equal(gold + FacebookController.ACTION_COST_LOGIN + FacebookController.ACTION_COST_SHARE + FacebookController.ACTION_COST_INVITE, wallet.Gold);
        Assert.Equal(2, FacebookHost.Posts.Count);
        Assert.Equal(new[] { "Come play this game!" }, FacebookHost.Requests);
        Assert.False(facebook.IsExecuting);
    }

    [Fact]
    public void ACancelledLogin_ChangesNothing()
    {
        string playerId = GameServiceContext.FaceBookPlayerID;
        FacebookController facebook = FacebookController.Instance;
        Online.Frames(1);
        // Cancels the next dialog, which is this login.
        FacebookHost.CancelNext(1);

        facebook.Login();
        Online.Frames(2);

        Assert.False(facebook.IsLoggedIn());
        Assert.Empty(_rewards);
        // A cancelled login still counts as no first login yet.
        Assert.True(facebook.IsFirstLogin());
        Assert.Equal(playerId, GameServiceContext.FaceBookPlayerID);
        Assert.False(facebook.IsExecuting);
    }
}
