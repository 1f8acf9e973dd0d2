/*
 * Keeps one persistent ad controller that shows an AdMob bottom banner and full-screen
 * interstitials from AdMob or AdBuddiz. Awake makes the first instance the singleton and turns ads
 * on or off. Start configures AdBuddiz and makes sure the banner exists. While ads are enabled,
 * Update keeps one AdMob interstitial request in flight and shows it on a timer or once per pause
 * of MApplication, and loading the Settings or Levels scene also tries to show one. When exitAds
 * is set, closing an AdMob interstitial or hiding an AdBuddiz ad quits the application.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake; the object stays across scene loads through DontDestroyOnLoad,
    /// so later scenes reach the same instance.
    /// </summary>
    public static AdsManager Instance { get; set; }
    public string AdbuddizID;
    public string BannerAndroidID, InterstitialAndroidID;
    [HideInInspector]
    public string BannerIosID, InterstitialIosID;
    
    /// <summary>
    /// Read only in Awake, where it enables ads before the editor check can switch them off again.
    /// </summary>
    public bool showAds = true;
    public bool useAdBuddiz = true, useAdMob = true;
    /// <summary>
    /// True between EnableAds and DisableAds; it gates all of Update and the public
    /// ShowInterestial.
    /// </summary>
    private bool adsEnabled;
    public bool AdsEnabled
    {
        get { return adsEnabled; }
    }
    [HideInInspector]
    public bool exitAds;

    [HideInInspector]
    public bool firstScreenAds = false;

    [HideInInspector]
    public bool showInterstitialOnTimer;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private bool adBuddizEnabled, AdMobEnabled;

    [HideInInspector]
    public bool interstitialRequested;
     
    public bool showInterstitialOnLwasL = true;
    /// <summary>
    /// Latch so that one pause gives one show attempt rather than one per frame; Update clears it
    /// as soon as the pause ends.
    /// </summary>
    private bool interstitialShownInPause = false;
    [HideInInspector]
    public float interstitialTime = 0;
    private float timer = 0;

    /// <summary>
    /// Enables both networks, but each respects its use flag, so adsEnabled can be true while one
    /// network stays off.
    /// </summary>
    [HideInInspector]
    public void EnableAds()
    {
        EnableAdbuddiz();
        EnableAdMob();
        adsEnabled = true;
    }

    public void DisableAds()
    {
        DisableAdbuddiz();
        DisableAdMob();
        adsEnabled = false;
    }

    private void EnableAdbuddiz()
    {
        if(useAdBuddiz)
        {
            adBuddizEnabled = true;
        }   
    }

    private void DisableAdbuddiz()
    {
        adBuddizEnabled = false;
    }

    private void EnableAdMob()
    {
        // The AdMobEnabled guard stops a repeated call, such as the one in Start after Awake, from
        // creating a second banner over the first.
        if (useAdMob && !AdMobEnabled)
        {
            RequestBanner();
            AdMobEnabled = true;
        }   
    }

    private void DisableAdMob()
    {
        if (bannerView != null)
        {
            // The banner is destroyed but the reference is kept; clearing AdMobEnabled lets the
            // next EnableAdMob build a new BannerView.
            bannerView.Destroy();
        }
        AdMobEnabled = false;
    }
     
    void Awake()
    {
        if (Instance == null)
        {
            // The first instance survives scene changes; any later copy reaches the else branch.
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (showAds)
            {
                EnableAds();
            }
            // In the editor, ads are switched off again and the component disabled, so Update does
            // not run there even when showAds is true.
            if (Application.isEditor)
            {
                DisableAds();
                enabled = false;
            }
        }
        else
        {
            // A later copy removes only this component and leaves its GameObject in the scene.
            Destroy(this);
        }
    }

    void Start()
    {
        // SETTINGS FOR TESTING
        AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
        // AdBuddiz is configured here whether or not useAdBuddiz is set; the flag only decides
        // whether AdBuddiz is marked as enabled.
        AdBuddizBinding.SetAndroidPublisherKey(AdbuddizID);
        AdBuddizBinding.CacheAds();

        if (useAdBuddiz)
        {
            EnableAdbuddiz();
        }
        // Repeats the Awake call. If Awake already made the banner, the AdMobEnabled guard turns
        // this into a no-op.
        if (useAdMob && adsEnabled)
        {
            EnableAdMob();
            
        }
    }

    void Update()
    {
        if (adsEnabled)
        {
            // One interstitial request at a time. Showing it clears the flag, so the next Update
            // requests a fresh ad.
            if (useAdMob && !interstitialRequested)
            {
                RequestInterstitial();
                interstitialRequested = true;
            }

            if (showInterstitialOnTimer)
            {
                // The timer counts only while showInterstitialOnTimer is on, and the frame that
                // passes the limit resets it without adding its delta. With interstitialTime 30, a
                // show is attempted about every 30 seconds, and an attempt that finds no loaded ad
                // still resets the timer.
                if (timer > interstitialTime)
                {
                    timer = 0;
                    ShowInterstitial();
                }
                else
                {
                    timer += Time.deltaTime;
                }
            }

            // MApplication.instance must exist while ads are enabled. If no ad is loaded when a
            // pause starts, the latch is still set, so no second try is made until the pause ends.
            if (MApplication.instance.pause && !interstitialShownInPause)
            {
                interstitialShownInPause = true;
                ShowInterstitial();
            }

            if (!MApplication.instance.pause)
            {
                interstitialShownInPause = false;
            }
        }
    }

    void OnLevelWasLoaded()
    {
        if (showInterstitialOnLwasL)
		{
            // Only these two exact, case-sensitive scene names trigger a show attempt.
            if (Application.loadedLevelName == "Settings" || Application.loadedLevelName == "Levels")
            {
                ShowInterstitial();
            }
		}
    }

    /// <summary>
    /// Public entry point. It shows a loaded AdMob interstitial and otherwise falls back to
    /// AdBuddizBinding.ShowAd. The private ShowInterstitial, by contrast, uses only AdMob and does
    /// not check adsEnabled.
    /// </summary>
    public void ShowInterestial()
    {
        if (adsEnabled)
        {
            if (useAdMob && interstitial.IsLoaded())
            {
                interstitial.Show();
                // Clearing the flag makes the next Update frame request a fresh interstitial.
                interstitialRequested = false;
            }
            else if (useAdBuddiz)
            {
                AdBuddizBinding.ShowAd();
            }
        }
    }

    private void RequestBanner()
    {
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(BannerAndroidID, AdSize.SmartBanner, AdPosition.Bottom);
        // Register for ad events.
        bannerView.AdLoaded += HandleAdLoaded;
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        // Each request replaces the previous InterstitialAd, and the old one is destroyed before
        // its reference is overwritten.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Create an interstitial.
        interstitial = new InterstitialAd(InterstitialAndroidID);
            // Register for ad events.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest()
    {
        // Every banner and interstitial load uses this same request, with its test devices,
        // keyword, targeting and extra.
        return new AdRequest.Builder().AddTestDevice("SIMULATOR")        // Simulator.
        .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")  // My test device.
        .AddKeyword("game")
        .SetGender(Gender.Male)
        .SetBirthday(new System.DateTime(1985, 1, 1))
        .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    private void ShowInterstitial()
    {
        // When no ad is loaded, nothing is shown and interstitialRequested stays true, so Update
        // makes no new request until a show succeeds.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitialRequested = false;
        }
        else
        {
            print("Interstitial is not ready yet.");
        }
    }

    /// <summary>
    /// The banner handlers only write to the Unity console.
    /// </summary>
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }



    /// <summary>
    /// The interstitial handlers only log, except HandleInterstitialClosed, which can also quit.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);

    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");

    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosing event received");

    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        if (exitAds)
        {
            // Application.Quit has no effect in the editor, and the log line below still runs in
            // that case.
            Application.Quit();
        }
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    void OnEnable()
    {
        // Subscribes to static AdBuddizManager events while the component is enabled. OnDisable
        // removes the same handlers, so the static events stop reaching a disabled or destroyed
        // component.
        AdBuddizManager.didFailToShowAd += DidFailToShowAd;
        AdBuddizManager.didCacheAd += DidCacheAd;
        AdBuddizManager.didShowAd += DidShowAd;
        AdBuddizManager.didClick += DidClick;
        AdBuddizManager.didHideAd += DidHideAd;
    }

    void OnDisable()
    {
        AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
        AdBuddizManager.didCacheAd -= DidCacheAd;
        AdBuddizManager.didShowAd -= DidShowAd;
        AdBuddizManager.didClick -= DidClick;
        AdBuddizManager.didHideAd -= DidHideAd;
    }

    void DidFailToShowAd(string adBuddizError)
    {
        // The AdBuddiz callbacks log both through the native AdBuddiz log and to the Unity
        // console.
        AdBuddizBinding.LogNative("DidFailToShowAd: " + adBuddizError);
        Debug.Log("Unity: DidFailToShowAd: " + adBuddizError);
    }

    void DidCacheAd()
    {
        AdBuddizBinding.LogNative("DidCacheAd");
        Debug.Log("Unity: DidCacheAd");
    }

    void DidShowAd()
    {
        AdBuddizBinding.LogNative("DidShowAd");
        Debug.Log("Unity: DidShowAd");
    }

    void DidClick()
    {
        AdBuddizBinding.LogNative("DidClick");
        Debug.Log("Unity: DidClick");
    }

    void DidHideAd()
    {
        // AdBuddiz counterpart of HandleInterstitialClosed: with exitAds set, hiding the ad quits
        // the app.
        if (exitAds)
        {
            Application.Quit();
        }
        AdBuddizBinding.LogNative("DidHideAd");
        Debug.Log("Unity: DidHideAd");
    }
}
