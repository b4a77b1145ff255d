/*
 * Wraps Chartboost rewarded videos for static callers such as GameController. Start attaches
 * instance handlers to the SDK events, and a static flag records whether a video is cached.
 * CacheRewardedVideo clears the flag and requests a video, the cache callback sets it, and
 * ShowRewardedVideo clears it again. A completed video grants undos through UndoManager, whose
 * Start must have run by then.
 */
using System;
using UnityEngine;
using ChartboostSDK;

public class ChartboostAds : MonoBehaviour {

    public UnityEngine.UI.Text debugText;
    static ChartboostAds inst;
    /// <summary>
    /// Only the cache callback sets this; it is cleared on each cache request and each show, and
    /// only when the SDK is initialized.
    /// </summary>
    static bool availableVideo;

    // Use this for initialization
    void Start () {
        inst = this;
		// Caching is requested here only if the SDK is already initialized at Start; the handlers
		// are attached either way.
		if(Chartboost.isInitialized())
        {
            debugText.text = "Initialized";
            CacheRewardedVideo();
        }

        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
    }
	
    public static bool IsVideoReady()
    {
        return Chartboost.isInitialized() && availableVideo;
    }

    public static void CacheRewardedVideo()
    {
        if (Chartboost.isInitialized())
        {
            availableVideo = false;
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
    }

    public static void ShowRewardedVideo()
    {
        // Landscape is set only when a video is shown. The dismiss, close and complete handlers
        // each set portrait again.
        if (Chartboost.isInitialized())
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Chartboost.showRewardedVideo(CBLocation.Default);
            availableVideo = false;
        }
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }
    void didCloseRewardedVideo(CBLocation location)
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }
    void didClickRewardedVideo(CBLocation location)
    {
    }
    void didCacheRewardedVideo(CBLocation location)
    {
        debugText.text += "didCacheRewardedVideo";
        availableVideo = true;
    }
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Screen.orientation = ScreenOrientation.Portrait;

        // The int overload of Range excludes its upper bound, so the grant is 7, 8 or 9 undos; the
        // SDK's reward argument is not used.
        UndoManager.AddUndo(UnityEngine.Random.Range(7, 10));
    }
    void didDisplayRewardedVideo(CBLocation location)
    {
    }

}
