/*
 * Builds the arena and ads objects as the scene files would, each a GameObject with a Collider, an
 * optional Rigidbody and one of the game's components, and runs frames. Body is the shared builder
 * that Player, Enemy and Water add to, while Level and Ads fill in the fields the inspector would.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the scene objects from the game's classes as the scene files would,
/// and runs frames.
/// </summary>
public static class Scenes
{
    public static void Run(float seconds)
    {
        // Steps 60 Hz frames; the 0.001 slack keeps float sums from adding a frame, so Run(1) is
        // 60 frames and Run(0.1f) is 6.
        for (float t = 0; t < seconds - 0.001f; t += 1 / 60f) Engine.Step();
    }

    public static GameObject Body(string name, string tag, string layer, Vector3 position, float mass = 0)
    {
        var body = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        body.transform.position = position;
        body.AddComponent<Collider>();
        // Mass 0 leaves the body with no Rigidbody, as the water and the back side are.
        if (mass > 0) body.AddComponent<Rigidbody>().mass = mass;
        return body;
    }

    public static LevelManager Level(int objectives)
    {
        var level = new GameObject("LevelManager") { tag = "GameController" }.AddComponent<LevelManager>();
        level.Objectives = objectives;
        level.levelCompletePanel = new GameObject("LevelCompletePanel");
        level.levelCompletePanel.SetActive(false);
        return level;
    }

    // The player's body, with its back side as a child collider one unit behind it.
    public static Player Player(Vector3 position)
    {
        var body = Body("Player", "Player", "Player", position, 1.35f);
        // The back side has no Rigidbody, so a Collision with it reaches the player's through
        // GetComponentInParent.
        Body("BackSide", "BackSidePlayer", "Player", position - Vector3.forward).transform.parent = body.transform;
        return body.AddComponent<Player>();
    }

    public static Enemy Enemy(string name, Vector3 position)
    {
        var enemy = Body(name, "Enemy", "Enemy", position, 1).AddComponent<Enemy>();
        // Only a template: Instantiate names its copies Splash(Clone), which the host and the
        // tests look for.
        enemy.ParticleObj = new GameObject("Splash");
        return enemy;
    }

    public static Collider Water() => Body("Water", "Water", "Water", new Vector3(0, -10, 0)).GetComponent<Collider>();

    // The ads controller with its fields set as the inspector would.
    public static asliAdsController Ads()
    {
        var ads = new GameObject("AdsController").AddComponent<asliAdsController>();
        ads.testAdmob = true;
        ads.admobAppId = "test-app";
        ads.bannerId = "test-banner";
        ads.interstitialId = "test-interstitial";
        ads.rVideoId = "test-rewarded-video";
        ads.uadID = "rewardedVideo";
        ads.useBanner = ads.useRVideo = ads.useFbInter = ads.useFbRV = ads.useUAD = true;
        ads.popUp_ = new GameObject("WaitingPopUp");
        ads.popUp_.SetActive(false);
        // A template whose copies are named FbNativeAd(Clone), the name the host and the tests
        // look for.
        ads.nativefbAd = new GameObject("FbNativeAd");
        ads.fbInterads_script = new GameObject("FbInterstitial").AddComponent<InterstitialAdScene>();
        ads.fbRewardedVads_script = new GameObject("FbRewardedVideo").AddComponent<RewardedVideoAdScene>();
        return ads;
    }
}
