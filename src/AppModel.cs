/*
 * Holds app-wide device and store facts behind one shared instance: how many touch points the game
 * should accept, whether the screen counts as small, whether the game is unlocked, and which store
 * or review page to open. NoOfInputSources and IsSmallScreen each work out their answer once and
 * cache it in instance fields. On Android the input count is also saved under the
 * "inputPointsCount" key so later launches reuse it, and SetInputSourceCount overwrites both the
 * cache and that key. Both size checks compare the Android screen diagonal in inches against 6.5
 * and treat any device model containing "iPad" as large. Unlock state and URLs are recomputed from
 * Platform.Current on every call.
 */
using UnityEngine;

public class AppModel
{
    /// <summary>
    /// Single shared instance, created once when the type is first used; Instance only returns it.
    /// </summary>
    private static readonly AppModel instance = new AppModel();

    public static AppModel Instance { get { return instance; } }

    /// <summary>
    /// Fixed web addresses exposed as compile-time constants. ReviewURL and StorePageUrl fall back
    /// to landingPageURL on platforms other than Android and Apple.
    /// </summary>
    public const string landingPageURL = "https://game-site.example";
    public const string ManualDownloadPageURL = "https://game-site.example/manual";
    public const string ManualDownloadURLShortPretty = "www.game-site.example/manual"; 
    public const string ManualVersionJSONURL = "https://game-site.example/api/manuals";
    /// <summary>
    /// Ends with a slash, so it serves as a base path.
    /// </summary>
    public const string ManualLanguageFlagsBaseURL = "https://game-site.example/storage/flags/";
    public const string FacebookFanpageURL = "https://www.facebook.com/example-page/";
    public const string TwitterFanpageURL = "https://twitter.com/example_page";
    public const string DiscordMainRedirectURL = "https://www.game-site.example/discord";
    public const string DiscordFindPlayersRedirectURL = "https://www.game-site.example/findplayers";
    public const string GlobalStatsGETUri = "https://game-site.example/api/stats";

    /// <summary>
    /// 0 means the count has not been worked out yet. Every branch of NoOfInputSources stores 1, 5
    /// or 10, or a nonzero saved value, so the work runs only once per session.
    /// </summary>
    private int _inputSourceCount = 0;

    /// <summary>
    /// _isSmallScreenDetermined marks _isSmallScreen as valid; IsSmallScreen fills both on its
    /// first call only.
    /// </summary>
    private bool _isSmallScreenDetermined;
    private bool _isSmallScreen;

    /// <summary>
    /// Returns the cached count, working it out on the first call. Touch-only Android uses the
    /// saved value or the screen size, touch-only iOS gives 10 on iPad and 1 otherwise, and every
    /// other platform gets 1.
    /// </summary>
    public int NoOfInputSources()
    {
        if (_inputSourceCount == 0)
        {
            if (Platform.IsTouchOnly)
            {
                if (Platform.Current == PlatformType.Android)
                {
                    // A nonzero saved value wins over measuring, so a count chosen through
                    // SetInputSourceCount carries over to later launches. 0 is treated as nothing
                    // saved.
                    if (PersistentData.GetInt("inputPointsCount") != 0)
                    {
                        _inputSourceCount = PersistentData.GetInt("inputPointsCount");
                        Debug.Log("Android - InputSourcesCount retrieved from player prefs: " + _inputSourceCount);
                    }
                    else
                    {
                        Debug.Log("Android Screen Properties. Density: " + DisplayMetricsAndroid.Density + "  DensityDPI: " + DisplayMetricsAndroid.DensityDPI + "  ScaledDensity: " + DisplayMetricsAndroid.ScaledDensity + "  WidthPixels: " + DisplayMetricsAndroid.WidthPixels + "," + DisplayMetricsAndroid.HeightPixels + "  XDPI/YDPI: " + DisplayMetricsAndroid.XDPI + "/" + DisplayMetricsAndroid.YDPI);
                        // The diagonal in inches is the pixel diagonal divided by XDPI. For
                        // example, 1080x1920 at XDPI 400 gives about 2203/400 ≈ 5.5 inches and a
                        // count of 1, while 1600x2560 at XDPI 300 gives about 10.1 inches and a
                        // count of 5. XDPI is used for both axes.
                        float inches = Mathf.Sqrt((Mathf.Pow(DisplayMetricsAndroid.WidthPixels, 2) + Mathf.Pow(DisplayMetricsAndroid.HeightPixels, 2))) / DisplayMetricsAndroid.XDPI;
                        if (inches >= 6.5)
                        {
                            _inputSourceCount = 5;
                        }
                        else
                        {
                            _inputSourceCount = 1;
                        }
                        // Saved so the next launch takes the branch above instead of measuring
                        // again.
                        PersistentData.SetInt("inputPointsCount", _inputSourceCount);
                        Debug.LogFormat("Android Inches: {0} - set InputSourcesCount to: {1}", inches, _inputSourceCount);
                    }
                    
                }
                else if (Platform.Current == PlatformType.iOS)
                {
                    // Any device model string containing "iPad" counts as a tablet. The iOS result
                    // is not saved, so it is worked out again on each launch.
                    if (SystemInfo.deviceModel.Contains("iPad"))
                    {
                        if (Debug.isDebugBuild)
                            Debug.Log("Detected that we are on iPad");
                        _inputSourceCount = 10;
                    }
                    else
                    {
                        if (Debug.isDebugBuild)
                            Debug.Log("Detected that we are on iPhone");
                        _inputSourceCount = 1;
                    }
                }
                else
                    _inputSourceCount = 1;
            }
            else
                _inputSourceCount = 1;


            if (Debug.isDebugBuild)
                Debug.Log("No of input sources detected: " + _inputSourceCount);
        }

        return _inputSourceCount;
    }

    /// <summary>
    /// Only 1 or 5 are accepted; anything else, including the 10 that NoOfInputSources gives on
    /// iPad, is logged as an error and leaves the current value alone. Accepted values go to both
    /// the cache and the saved key, so they also apply on later Android launches.
    /// </summary>
    public void SetInputSourceCount(int toSet) {
        if (toSet != 1 && toSet != 5)
        {
            Debug.LogError("Cannot manually set input source count to values other than 1 and 5. You've set: " + toSet);
        }
        else
        {
            _inputSourceCount = toSet;
            PersistentData.SetInt("inputPointsCount", _inputSourceCount);
            Debug.Log("InputSourceCount changed to: " + _inputSourceCount);
        }
    }

    /// <summary>
    /// Decides once per session whether the screen counts as small and caches the answer. It checks
    /// Application.platform rather than Platform.Current. On platforms other than Android and
    /// iPhone it falls back to Screen.width, so a window under 1000 pixels wide at the first call
    /// fixes the answer as small for the whole session.
    /// </summary>
    public bool IsSmallScreen()
    {
        if (_isSmallScreenDetermined)
        {
            return _isSmallScreen;
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("Android Screen Properties. Density: " + DisplayMetricsAndroid.Density + "  DensityDPI: " + DisplayMetricsAndroid.DensityDPI + "  ScaledDensity: " + DisplayMetricsAndroid.ScaledDensity + "  WidthPixels: " + DisplayMetricsAndroid.WidthPixels + "," + DisplayMetricsAndroid.HeightPixels + "  XDPI/YDPI: " + DisplayMetricsAndroid.XDPI + "/" + DisplayMetricsAndroid.YDPI);
                // Same diagonal measure as NoOfInputSources. With nothing saved, an Android device
                // is small here exactly when it gets 1 input source there.
                float inches = Mathf.Sqrt((Mathf.Pow(DisplayMetricsAndroid.WidthPixels, 2) + Mathf.Pow(DisplayMetricsAndroid.HeightPixels, 2))) / DisplayMetricsAndroid.XDPI;
                Debug.Log("Android Inches: " + inches);
                if (inches >= 6.5)
                {
                    _isSmallScreen = false;
                }
                else
                {
                    _isSmallScreen = true;
                }

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (SystemInfo.deviceModel.Contains("iPad"))
                {
                    if (Debug.isDebugBuild)
                        Debug.Log("Detected that we are on iPad");
                    _isSmallScreen = false;
                }
                else
                {
                    if (Debug.isDebugBuild)
                        Debug.Log("Detected that we are on iPhone");
                    _isSmallScreen = true;
                }
            }
            else if (Screen.width < 1000)
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Small screen resolution detected");
                _isSmallScreen = true;
            }
            else
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Big-enoght screen resolution detected");
                _isSmallScreen = false;
            }

            // Set only after a branch has assigned _isSmallScreen, so every path caches a value.
            _isSmallScreenDetermined = true;
            return _isSmallScreen;
        }  
    }

    /// <summary>
    /// iOS, Android and AppleTV read the unlock flag from PrefsManager; every other platform always
    /// reports FullUnlocked. On a locked mobile build, the "wasReviewed" key decides between the
    /// two free states.
    /// </summary>
    public GameUnlockType GameUnlockState()
    {
        bool isActuallyUnlocked;

        if (Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.Android || 
            Platform.Current == PlatformType.AppleTV)
        {
            isActuallyUnlocked = PrefsManager.GetFullUnlocked("IOwnThisGame");
        }
        else
        {
            isActuallyUnlocked = true; //Editor, PC, Webpage
        }

        if (isActuallyUnlocked)
        {
            return GameUnlockType.FullUnlocked;
        }
        else
        {
            if (Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.Android ||
                Platform.Current == PlatformType.AppleTV)
            {
                bool wasReviewed = PersistentData.GetBool("wasReviewed");
                return wasReviewed ? GameUnlockType.FreeWithReview : GameUnlockType.FreeNoReview;
            }
            else
            {
                return GameUnlockType.FullUnlocked;  //Editor, PC, Webpage
            }
            

        }
    }

    /// <summary>
    /// Android gets its store listing, and iOS and AppleTV get a review link built from
    /// appleStoreID in one of two forms chosen by IsiOS11. Any other platform gets the landing
    /// page.
    /// </summary>
    public string ReviewURL()
    {
        if (Platform.Current == PlatformType.Android)
        {
            return "https://play.google.com/store/apps/details?id=com.example.app";
        }
        else if (Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.AppleTV)
        {
            string appleStoreID = "0000000000";
            if (IsiOS11())
            {
                return "https://itunes.apple.com/us/app/appName/id" + appleStoreID + "?mt=8&action=write-review";
            }
            else
            {
                return
                    "https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=" + appleStoreID +
                    "&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8";
            }
        }
        else
        {
            return landingPageURL;
        }

    }

    /// <summary>
    /// Returns false, so ReviewURL always builds the second Apple link form.
    /// </summary>
    private bool IsiOS11()
    {
        return false;
    }

    /// <summary>
    /// Only Android gets a store link; iOS and all other platforms get landingPageURL.
    /// </summary>
    public string StorePageUrl()
    {
        if (Platform.Current == PlatformType.Android)
            return "https://play.google.com/store/apps/details?id=com.example.app";
        else
            return landingPageURL;
    }
}
