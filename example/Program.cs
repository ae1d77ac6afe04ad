// The host's part: builds an arena and the ads scene from the game's classes, steps frames,
// delivers the engine's messages as physics and game scripts would, and prints what each job did.
// The scripts' and stand-ins' own logs show between the lines marked "*".
using System;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

static void Say(string line) => Console.WriteLine("* " + line);
// Steps frames until done holds and returns the unscaled seconds that passed; a condition met on
// the 90th 1/60 s frame gives 1.50, one already met gives 0, and one never met never returns.
static float Until(Func<bool> done)
{
    float t = 0;
    for (; !done(); t += Time.unscaledDeltaTime) Engine.Step();
    return t;
}

// The arena.
GameManager.Instance.CurrentLevel = 1;
var level = Scenes.Level(2);
var player = Scenes.Player(new Vector3(0, 0, 0));
var enemy1 = Scenes.Enemy("Enemy1", new Vector3(-8, 0, 12));
var enemy2 = Scenes.Enemy("Enemy2", new Vector3(8, 0, 12));
var water = Scenes.Water();
// Sixty frames, the first of them running every behaviour's Start.
Scenes.Run(1);
foreach (var e in new[] { enemy1, enemy2 })
    Say($"after 1 s {e.name} is at {e.transform.position}, heading {e.transform.forward}");

// Half a unit out from Enemy1's centre toward the player, standing for where the two bodies touch.
var contact = enemy1.transform.position + (player.transform.position - enemy1.transform.position).normalized * 0.5f;
// No physics runs, so contacts are delivered by hand; the Collision finds the player's Rigidbody
// from its collider.
enemy1.gameObject.SendMessage("OnCollisionEnter", new Collision(player.GetComponent<Collider>(), contact));
Say($"the player (mass 1.35) hits Enemy1 at {contact}: Enemy1's velocity is {enemy1.GetComponent<Rigidbody>().velocity}");

enemy1.gameObject.SendMessage("OnCollisionEnter", new Collision(water, enemy1.transform.position));
Say($"Enemy1 falls into the water: Objectives {level.Objectives}, player mass {player.GetComponent<Rigidbody>().mass:F2}, " +
    $"scale {player.transform.localScale}, score {player.score}, Enemy1 active {enemy1.gameObject.activeSelf}, splash {GameObject.Find("Splash(Clone)") != null}");

// Objectives went from 2 to 1 with Enemy1 and goes to 0 here, which OnLevelCheck needs before it
// completes the level; the arena tests show an unhit enemy counts too.
enemy2.gameObject.SendMessage("OnCollisionEnter", new Collision(water, enemy2.transform.position));
Say($"Enemy2 falls into the water unhit: Objectives {level.Objectives}, level-complete panel on {level.levelCompletePanel.activeSelf}, " +
    $"CurrentLevel {GameManager.Instance.CurrentLevel}");

// The ads scene.
Engine.Clear();
var ads = Scenes.Ads();
Engine.Step();
// Clear dropped the earlier AdMob object, so this is the one made since.
var admob = Admob.Instance();
Say($"ads started: AdMob test ads {admob.properties.isTesting}, interstitial ready {admob.isInterstitialReady()}, " +
    $"rewarded video ready {admob.isRewardedVideoReady()}, Facebook interstitial loaded {ads.fbInterads_script.isLoaded}");

ads.gameObject.SendMessage("AdsCallReceive", 1);
Say($"AdsCallReceive 1: Facebook interstitials shown {ads.fbInterads_script.shown}");
ads.gameObject.SendMessage("AdsCallReceive", 1);
Say($"AdsCallReceive 1 again: waiting pop-up on {ads.popUp_.activeSelf}");
// The interpolations run in order, so the second wait starts where the first ended.
Say($"AdMob interstitial shown after {Until(() => admob.interstitialsShown == 1):F2} s, " +
    $"pop-up off {Until(() => !ads.popUp_.activeSelf):F2} s later, a new one ready {admob.isInterstitialReady()}");

ads.gameObject.SendMessage("AdsCallReceive", 2);
Say($"AdsCallReceive 2: native ad spawned {GameObject.Find("FbNativeAd(Clone)") != null}");
ads.gameObject.SendMessage("AdsCallReceive", 3);
Say($"AdsCallReceive 3: native ad removed {GameObject.Find("FbNativeAd(Clone)") == null}");

// The second pass follows one that paid out; the tests show such a call adds nothing.
for (int i = 0; i < 2; i++)
{
    int before = PlayerPrefs.GetInt("rokra");
    ads.gameObject.SendMessage("AdsCallReceive", 4);
    Say($"AdsCallReceive 4: rokra {before} -> {PlayerPrefs.GetInt("rokra")}, AdMob rewarded videos shown {admob.rewardedVideosShown}, " +
        $"Facebook rewarded videos shown {ads.fbRewardedVads_script.shown}, AdMob video ready {admob.isRewardedVideoReady()}");
}

ads.showAdmobBanner();
// The size and position come from the controller's isSmartBanner and bannerOnTop.
var banner = admob.banners["defaultBanner"];
Say($"showAdmobBanner: defaultBanner {banner.size} at {banner.position}");
ads.HideAdmobbanner();
Say($"HideAdmobbanner: banners on show {admob.banners.Count}");

ads.showUAD();
Say($"showUAD: Unity ad shown on {Advertisement.shown[^1]}");

ads.ChangeScene(1);
// Made after the first controller's first frame; once destroyed it equals null by Unity's null
// rule.
var copy = new GameObject("AdsController").AddComponent<asliAdsController>();
Say($"ChangeScene(1): active scene {SceneManager.GetActiveScene().buildIndex}, controller kept {ads != null}, a second controller destroyed {copy == null}");
