using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests
{
    readonly asliAdsController ads;

    public AdsTests()
    {
        Engine.Clear();
        ads = Scenes.Ads();
    }

    void Call(int adsType) => ads.gameObject.SendMessage("AdsCallReceive", adsType);

    [Fact]
    public void One_controller_is_kept_across_scenes()
    {
        Engine.Step();
        // The check follows AddComponent directly, which runs only Awake, so the second controller
        // is destroyed there and equals null by Unity's null rule.
        Assert.True(new GameObject("AdsController").AddComponent<asliAdsController>() == null);
        ads.ChangeScene(1);
        Assert.True(ads != null);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Interstitial_is_Unity_Ads_then_Facebook_then_AdMob_behind_the_pop_up()
    {
        // With no AdMob id and Facebook off, the call falls to Unity Ads on its default placement,
        // logged as null.
        ads.interstitialId = "";
        ads.useFbInter = false;
        Engine.Step();
        var admob = Admob.Instance();
        var facebook = ads.fbInterads_script;
        Call(1);
        Assert.Equal(new string[] { null }, Advertisement.shown);

        ads.interstitialId = "test-interstitial";
        ads.AdmobInterstital();
        Assert.True(admob.isInterstitialReady());
        ads.useFbInter = true;
        ads.ShowFbInterstitial();
        Assert.True(facebook.isLoaded);
        // Facebook is shown ahead of a ready AdMob interstitial.
        Call(1);
        Assert.Equal(1, facebook.shown);
        Assert.Equal(0, admob.interstitialsShown);
        Scenes.Run(2.1f);
        Assert.True(facebook.isLoaded);

        ads.useFbInter = false;
        // With time stopped Time.time stands still, yet the show and the pop-up still follow: runs
        // of 87, 6 and 27 frames reach 1.45 s, 1.55 s and 2.00 s, so the show falls between the
        // first two and the pop-up is off by the third.
        Time.timeScale = 0;
        Call(1);
        Assert.True(ads.popUp_.activeSelf);
        Scenes.Run(1.45f);
        Assert.Equal(0, admob.interstitialsShown);
        Scenes.Run(0.1f);
        Assert.Equal(1, admob.interstitialsShown);
        Assert.True(admob.isInterstitialReady());
        Assert.True(ads.popUp_.activeSelf);
        Scenes.Run(0.45f);
        Assert.False(ads.popUp_.activeSelf);
        Assert.Single(Advertisement.shown);
    }

    [Fact]
    public void Rewarded_ad_adds_1000_rokra_and_loads_when_used_up()
    {
        Engine.Step();
        int rokra = PlayerPrefs.GetInt("rokra");
        Call(4);
        Assert.Equal(rokra + 1000, PlayerPrefs.GetInt("rokra"));
        // A call right after one that paid adds nothing; by then one Facebook rewarded video has
        // been shown.
        Call(4);
        Assert.Equal(rokra + 1000, PlayerPrefs.GetInt("rokra"));
        Assert.Equal(1, ads.fbRewardedVads_script.shown);
        Call(4);
        Assert.Equal(rokra + 2000, PlayerPrefs.GetInt("rokra"));
        ads.ShowFbRewardedVideo();
        Assert.True(ads.fbRewardedVads_script.isLoaded);
    }

    [Fact]
    public void Native_ad_is_spawned_once_and_removed()
    {
        Engine.Step();
        Call(2);
        var shown = GameObject.Find("FbNativeAd(Clone)");
        Assert.NotNull(shown);
        Call(2);
        Call(3);
        Assert.Null(GameObject.Find("FbNativeAd(Clone)"));
        Call(2);
        Assert.NotNull(GameObject.Find("FbNativeAd(Clone)"));
    }

    [Theory]
    [InlineData(true, true, AdSize.SMART_BANNER, AdPosition.TOP_CENTER)]
    [InlineData(true, false, AdSize.SMART_BANNER, AdPosition.BOTTOM_CENTER)]
    [InlineData(false, true, AdSize.BANNER, AdPosition.TOP_CENTER)]
    [InlineData(false, false, AdSize.BANNER, AdPosition.BOTTOM_CENTER)]
    public void Banner_follows_its_settings_and_hides(bool isSmartBanner, bool bannerOnTop, AdSize size, AdPosition position)
    {
        ads.isSmartBanner = isSmartBanner;
        ads.bannerOnTop = bannerOnTop;
        Engine.Step();
        ads.showAdmobBanner();
        Assert.Equal((size, position), Admob.Instance().banners["defaultBanner"]);
        ads.HideAdmobbanner();
        Assert.Empty(Admob.Instance().banners);
    }

    [Fact]
    public void Unity_ad_shows_on_uadID_only_when_useUAD()
    {
        Engine.Step();
        ads.showUAD();
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        ads.useUAD = false;
        ads.showUAD();
        Assert.Single(Advertisement.shown);
    }
}
