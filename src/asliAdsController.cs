/*
 * Runs a single ad manager that survives scene loads. Start sets up AdMob, subscribes its event
 * handlers and preloads an interstitial, plus optional rewarded videos from AdMob and from the
 * scripts in fbInterads_script and fbRewardedVads_script. Game code either passes a number to
 * AdsCallReceive or calls the public Show and Hide methods. An AdMob interstitial is not shown at
 * once: popUp_ appears, Update counts down with two shared timers, then the ad shows and the popup
 * is hidden. Closed interstitials reload in their event handler, and completed AdMob rewarded
 * videos add 1000 to the PlayerPrefs key "rokra".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using admob;

public class asliAdsController : MonoBehaviour
{
	private Admob ad;

    [Tooltip("do this for testing purpose ")]
    public bool testAdmob;
    public string admobAppId;


    [Header("Admob Banner")]
    [Tooltip("banner relative top, or bottom, position")]
    public bool isSmartBanner;
    public bool bannerOnTop;
    public bool useBanner;
    public string bannerId;

    [Header("Admob Interstitial")]
    public string interstitialId;


    [Header("Admob Rewarded")]
    public bool useRVideo;
    public string rVideoId;


    [Header("3rd Party Ad's")]
    public bool useUAD;
    public string uadID;



    [Header("Admob Waiting")]
    public GameObject popUp_;
    public delegate void OnCoinPurchaseEvent(long coins);
    public static event OnCoinPurchaseEvent OnCoinPurchaseCall;

    /// <summary>
    /// The first instance is stored in instanceRef and kept across scenes. Any later copy is
    /// destroyed during Awake, so its Start never runs and handlers are not subscribed twice.
    /// </summary>
    void Awake()
    {
        if (instanceRef == null)
        {
            instanceRef = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
         
            DestroyImmediate(this.gameObject);
        }
    }

    void OnDestroy()
    {
        
    }

    /// <summary>
    /// These flags switch on Update's two countdowns: the first for the wait before showing, the
    /// second for hiding the popup.
    /// </summary>
    private bool isFirstTimer;
    private bool isSecondTimer;
    void Start()
    {
        ad = Admob.Instance();

        AdProperties props = new AdProperties();
        if (testAdmob)
        {
            props.isTesting = true;

        }
        else
        {
            props.isTesting = false;
        }

        /** SET EVENT LISTENER */
        if (useBanner)
        {
            // Handlers are attached before initSDK and before any load, so load events are not
            // missed.
            ad.bannerEventHandler += onBannerEvent;
        }
        ad.interstitialEventHandler += onInterstitialEvent;
        if (useRVideo)
        {
            ad.rewardedVideoEventHandler += onRewardedVideoEvent;
            
        }


        ad.initSDK(admobAppId, props);

        ad.loadInterstitial(interstitialId);

        if (useRVideo)
        {
            ad.loadRewardedVideo(rVideoId);
        }

       

        if (useFbInter)
        {
            LoadFbInterstitial();
        }

        if (useFbRV)
        {
            LoadFbRewardedVideo();
        }
    }
    /// <summary>
    /// 1 runs the interstitial fallback chain, 2 spawns the native ad object, 3 removes it, and 4
    /// runs the rewarded chain. Any other value is only logged.
    /// </summary>
    void AdsCallReceive(int adsType)
    {
        Debug.Log(adsType + "tttt");

    if(adsType == 1)
        ShowSimpleAd();
        else
        if (adsType == 2)
            showFbNativeAd();
        else
        if (adsType == 3)
            hideFbNativeAd();
        else
        if (adsType == 4)
            ShowRewardedAd();

    }

    void ShowSimpleAd()
    {
        Debug.Log("calll ads..");
        //show one of the them..
        {  
             // The order is fixed: the fb interstitial first, then AdMob, then Unity Ads. If none
             // is ready, nothing is shown.
             if (useFbInter && fbInterads_script.isLoaded)
            {
                ShowFbInterstitial();
            }
            else if (ad.isInterstitialReady())
            {
                OnAdmobIntWait();
            }
            else if (Advertisement.IsReady())
            {
                // A fresh AdMob request goes out here, so a later call can take the AdMob branch
                // instead.
                ad.loadInterstitial(interstitialId);
                Advertisement.Show();
            }

        }
    }

    void Update()
    {
        // The check comes before the subtraction, so the ad fires on the first frame after
        // timeLeft has dropped below 0.02. Unscaled time keeps the countdown running when
        // Time.timeScale is 0. Example: at 60 fps, 1.5 s takes about 90 frames.
        if(isFirstTimer){

            if(timeLeft<0.02f){
                isFirstTimer = false;
                ShowAdmobInt();
            }

            timeLeft -= Time.unscaledDeltaTime;
        }

    if(isSecondTimer){

            if(timeLeft2<0.02f){
                isSecondTimer = false;
                OffAdmobIntWait();
            }

            timeLeft2 -= Time.unscaledDeltaTime;
        }
    }
    /// <summary>
    /// Starts the 1.5 s wait. Calling it again while waiting resets the countdown to 1.5 s.
    /// </summary>
    void OnAdmobIntWait(){

        popUp_.SetActive(true);
        timeLeft = 1.5f;
        isFirstTimer = true;
       

    }

    void ShowAdmobInt(){
        ad.showInterstitial();
        // The popup stays up for about 0.5 s more, during which the interstitial opens over it.
        timeLeft2 = 0.5f;
            isSecondTimer = true;

    }
    /// <summary>
    /// Both flags are cleared so neither countdown keeps running after the popup closes.
    /// </summary>
    void OffAdmobIntWait(){
        isFirstTimer = false;
        isSecondTimer = false;
        Debug.Log("adsssssssssssss...44444");
        popUp_.SetActive(false);

    }



    #region FACEBOOK_ADS
    [Header("FB Native Ad")]
    public bool useFbInter;
    public bool useFbRV;
    
    void LoadFbInterstitial()
    {
        fbInterads_script.LoadInterstitial();
    }

    void LoadFbRewardedVideo()
    {
        fbRewardedVads_script.LoadRewardedVideo();
    }

    public void ShowFbInterstitial()
    {

        Debug.Log("fb intertitial.... " + fbInterads_script.isLoaded);
        // If the ad is not loaded, this only requests a load, so the caller gets no ad this time.
        if (useFbInter && fbInterads_script.isLoaded)
        {
            fbInterads_script.ShowInterstitial();
            // Passing 2 reloads only the interstitial, two seconds after it is shown.
            StartCoroutine(TimerLoadFbAds(2));
            //show interstital...
        }
        else
        {
            LoadFbInterstitial();
        }
    }

    public void ShowFbRewardedVideo()
    {
        Debug.Log("fb rewarded.... " + fbRewardedVads_script.isLoaded);
        // Unlike the interstitial path, showing here does not schedule a reload.
        if (useFbRV && fbRewardedVads_script.isLoaded)
        {
            fbRewardedVads_script.ShowRewardedVideo();
            //show video...

        }
        else
        {
            LoadFbRewardedVideo();
        }
    }
    

    public void showUAD()
    {
        // The placement is shown only when useUAD is set and that placement id reports ready.
        if (useUAD && Advertisement.IsReady(uadID))
        {
            Advertisement.Show(uadID);
        }
    }

    /// <summary>
    /// If AdMob is not ready, this only issues a load, leaving the next call to show the ad.
    /// </summary>
    public void AdmobInterstital()
    {
        if (ad.isInterstitialReady())
        {
            OnAdmobIntWait();
        }
        else
        {
            Debug.Log("No Admob Inter");
            ad.loadInterstitial(interstitialId);
        }
    }

    public void ShowRewardedAd()
    {
        if (useRVideo && ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();
        }
        else
        {
            // Nothing ready: a new AdMob request lets a later call show it.
            if (useRVideo)
            {
                ad.loadRewardedVideo(rVideoId);
            }
            // The fb rewarded path runs only when AdMob could not show. It shows an fb video if
            // one is loaded, otherwise it requests one.
            if (useFbRV)
            {
                ShowFbRewardedVideo();
            }
        }
    }

    #endregion

    /// <summary>
    /// // val 0 - all 1-reward 2-inter
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    IEnumerator TimerLoadFbAds(int val)
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the reload does not
        // happen.
        yield return new WaitForSeconds(2);

        // val 0 - all 1-reward 2-inter

        if (val == 0 || val==1)
        {

            
                fbRewardedVads_script.LoadRewardedVideo();
            
        }
        if (val == 0 || val == 2)
        {
            
                fbInterads_script.LoadInterstitial();
            
        }
    }
    public void showAdmobBanner()
    {
        
        // The four branches cover both sizes and both positions. All of them use the name
        // "defaultBanner", which is the name HideAdmobbanner removes.
        if (isSmartBanner) { 
        
            if(bannerOnTop)
        {
                ad.showBannerRelative(bannerId, AdSize.SMART_BANNER, AdPosition.TOP_CENTER, 0,"defaultBanner");
            
        }
        else
        {
                ad.showBannerRelative(bannerId, AdSize.SMART_BANNER, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
            }
        }

        else
        {
            if (bannerOnTop)
            {
                ad.showBannerRelative(bannerId, AdSize.BANNER, AdPosition.TOP_CENTER, 0, "defaultBanner");

            }
            else
            {
                ad.showBannerRelative(bannerId, AdSize.BANNER, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
            }
        }
    }

    public void HideAdmobbanner()
    {
        ad.removeBanner("defaultBanner");
    }

    private void onInterstitialEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
        // Reloading on close lets the next isInterstitialReady check succeed.
        if (eventName == AdmobEvent.onAdClosed)
        {
            
            ad.loadInterstitial(interstitialId);


        }
    }
    private void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }
    private void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("handler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);
        // The reward is given only on the completed event. The "rokra" key starts from 0 if it was
        // never set.
        if (eventName == AdmobEvent.onRewardedVideoCompleted)
        {
            //make sure player is earn reward for watching Ads...
            PlayerPrefs.SetInt("rokra", PlayerPrefs.GetInt("rokra", 0) + 1000);
        }
    }
    ///////////////
    GameObject ObjFbNative;
    public GameObject nativefbAd;

    public void showFbNativeAd()
    {
        // Unity's overloaded null check treats a destroyed object as null, so after hideFbNativeAd
        // a new copy can be spawned.
        if (ObjFbNative != null) //show ads only if its not spawned.
            return;
        ObjFbNative = Instantiate(nativefbAd, nativefbAd.transform.position, Quaternion.identity);
    }
    public void hideFbNativeAd()
    {
        if (ObjFbNative != null)
        {
            Destroy(ObjFbNative);
        }
    }

    public void ChangeScene(int val)
    {
        SceneManager.LoadScene(val);
    }
    /// <summary>
    /// These starting values are overwritten by OnAdmobIntWait and ShowAdmobInt before each
    /// countdown.
    /// </summary>
    private float timeLeft = 1.5f;
    private float timeLeft2 = 0.5f;


    private static asliAdsController instanceRef;

    /// <summary>
    /// These references are used directly in Start, ShowSimpleAd and the coroutine, so they must be
    /// assigned whenever the fb flags are set.
    /// </summary>
    public InterstitialAdScene fbInterads_script;
    public RewardedVideoAdScene fbRewardedVads_script;
}
