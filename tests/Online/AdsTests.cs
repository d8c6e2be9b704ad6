/*
 * Tests AdsManager on Android, with AdsHost recording every ad shown and able to report none
 * ready. Each test starts a fresh engine and creates the manager, then runs one frame before using
 * it. The tests cover rewarded ads, the daily cap kept in PlayerPrefs and the order of
 * interstitial formats.
 */
using System;
using CytaVan.Core.Ads;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AdsTests
{
    [Fact]
    public void ARewardedAd_IsShownAndFinishes_AndRewardsOnce()
    {
        Online.Start();
        AdsManager ads = AdsManager.Instance;
        Online.Frames(1);
        int rewards = 0;
        // Counts reward callbacks, so a second reward would show as 2.
        ads.RewardSuccessEvent = () => rewards++;

        Assert.True(ads.RewardIncentivizeAdsAvailable);
        ads.ShowIncentivizedAds(string.Empty, true);
        Online.Frames(3);

        Assert.Equal(1, rewards);
        Assert.Equal(1, ads.CurrentAdsShowCounter);
        Assert.Equal(new[] { "Heyzap incentivized" }, AdsHost.Shown);
        Assert.True(ads.IncentivizeAdsAvailable());
    }

    [Fact]
    public void WithNoAdReady_NothingIsShownCountedOrRewarded()
    {
        Online.Start();
        // Set before the manager is created so it starts with no ad ready.
        AdsHost.HasAds = false;
        AdsManager ads = AdsManager.Instance;
        Online.Frames(1);
        int rewards = 0;
        ads.RewardSuccessEvent = () => rewards++;

        Assert.False(ads.IncentivizeAdsAvailable());
        ads.ShowIncentivizedAds(string.Empty, true);
        Online.Frames(3);

        Assert.Equal(0, rewards);
        Assert.Equal(0, ads.CurrentAdsShowCounter);
        Assert.Empty(AdsHost.Shown);
    }

    [Fact]
    public void RewardedAds_AreCappedPerDay_AndANewDayStartsOver()
    {
        Online.Start();
        // The current time in Unix seconds. A first show one hour ago with the counter at 10 is
        // capped. A first show 25 hours ago starts a new day and resets the counter to 0.
        long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        PlayerPrefs.SetString("AdsFirstShowTime", (now - 3600).ToString());
        PlayerPrefs.SetInt("AdsCounter", 10);
        AdsManager ads = AdsManager.Instance;
        Online.Frames(1);
        Assert.False(ads.RewardIncentivizeAdsAvailable);

        // A new engine and manager, so the second set of prefs is what it starts from.
        Online.Start();
        PlayerPrefs.SetString("AdsFirstShowTime", (now - 25 * 3600).ToString());
        PlayerPrefs.SetInt("AdsCounter", 10);
        ads = AdsManager.Instance;
        Online.Frames(1);
        Assert.True(ads.RewardIncentivizeAdsAvailable);
        Assert.Equal(0, ads.CurrentAdsShowCounter);
    }

    [Fact]
    public void AnInterstitialPlace_ShowsTheNetworksVideoFirst()
    {
        Online.Start();
        AdsManager ads = AdsManager.Instance;
        Online.Frames(1);

        // The first show at this place gives the video and the second gives the interstitial.
        ads.ShowAds("ArenaScreen");
        Online.Frames(1);
        ads.ShowAds("ArenaScreen");

        Assert.Equal(new[] { "Heyzap video", "Heyzap interstitial" }, AdsHost.Shown);
    }
}
