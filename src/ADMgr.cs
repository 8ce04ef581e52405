/*
 * Wraps three ad SDKs (Vungle, Chartboost and AdMob) in one MonoBehaviour singleton. initAD hooks
 * their callbacks, which set per-provider readiness flags, and the show methods choose a provider
 * from those flags. Readiness changes and completed rewarded views go out through its own
 * MsgDispatcher as VIDEO_CACHED and VIDEO_VIEWED. Failed or finished loads are retried with Invoke
 * timers. Sound is muted through SoundMgr while a video plays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ADMgr : MonoBehaviour
{
	public const string VIDEO_CACHED = "VIDEO_CACHED";
	public const string VIDEO_VIEWED = "VIDEO_VIEWED";

	public static ADMgr instance;

	MsgDispatcher _dispatcher;
	admob.Admob ad;

	public ADMgr ()
	{
	}

	void Awake ()
	{
		// Created in Awake so the dispatcher exists before initAD runs in Start and before any SDK
		// callback can dispatch.
		_dispatcher = new MsgDispatcher ();
		instance = this;
	}

	void Start ()
	{
		initAD ();
	}

	public MsgDispatcher dispatcher {
		get {
			return _dispatcher;
		}
	}
	/// <summary>
	/// Interstitial readiness: index 0 is set by the Chartboost cache callback, index 1 by the
	/// AdMob onAdLoaded event; each is cleared when that provider's interstitial is shown.
	/// </summary>
	bool[] intlAry = new bool[2];
	/// <summary>
	/// Rewarded video readiness: index 0 is Chartboost, index 1 is Vungle. The array itself is the
	/// VIDEO_CACHED payload, so listeners holding it see later changes.
	/// </summary>
	bool[] videoAry = new bool[2];
	/// <summary>
	/// Cleared only by the Vungle finish callback or the Chartboost complete or close callback;
	/// while it is true, showBonusVideo returns at once.
	/// </summary>
	public bool videoIsPlaying = false;

	public void initAD ()
	{
		Vungle.init ("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
		Vungle.adPlayableEvent += (obj) => {
			if (obj) {
				videoAry [1] = true;
			} else {
				videoAry [1] = false;
			}
			dispatcher.dispatch (new Message (VIDEO_CACHED, this, videoAry));
		};
		Vungle.onAdStartedEvent += (() => {
			SoundMgr.instance.mute(true);
		});
		// Runs whether or not the view completed. Sound comes back unless GData.isMute is set, and
		// only a completed view sends VIDEO_VIEWED.
		Vungle.onAdFinishedEvent += ((obj) => {
			Debug.LogError ("onAdFinishedEvent-->" + obj.IsCompletedView);
			videoIsPlaying = false;
			videoAry [1] = false;
			dispatcher.dispatch (new Message (VIDEO_CACHED, this, videoAry));
		if (!GData.isMute) {
			SoundMgr.instance.mute(false);
		}
			if (obj.IsCompletedView) {
				dispatcher.dispatch (new Message (VIDEO_VIEWED, this));
			}
		});
		ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;

		// A failed or closed interstitial is re-cached at once, so Chartboost normally has one
		// waiting.
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += ((ChartboostSDK.CBLocation arg1, ChartboostSDK.CBImpressionError arg2) => {
			ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
		});
		ChartboostSDK.Chartboost.didCloseInterstitial += ((ChartboostSDK.CBLocation obj) => {
			ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
		});
		ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreApps;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;

		// More-apps are cached after 10 s and the first rewarded video after 30 s.
		Invoke ("cacheMoreGames", 10);
		Invoke ("loadChartboostVideo", 10 + 20);
		initADMob ();
	}

	void initADMob ()
	{
		ad = admob.Admob.Instance ();
		ad.bannerEventHandler += onBannerEvent;
		ad.interstitialEventHandler += onInterstitialEvent;
		ad.initAdmob ("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
	}
	//	显示视频广告
	public void showBonusVideo ()
	{
		if (videoIsPlaying) {
			return;
		}
		// With both providers ready, each is picked with probability 0.5. If the picked one fails
		// its own check, nothing plays and the other provider is not tried.
		if (videoAry [0] && videoAry [1]) {
			if (UnityEngine.Random.Range (0, 1.0f) < 0.5f) {
				if (Vungle.isAdvertAvailable ()) {
					Vungle.playAdWithOptions (new Dictionary<string, object> ());
					videoIsPlaying = true;
				}
			} else if (ChartboostSDK.Chartboost.isInitialized ()) {
				ChartboostSDK.Chartboost.showRewardedVideo (ChartboostSDK.CBLocation.Default);
				videoIsPlaying = true;
			}
		} else if (videoAry [1]) {
			if (Vungle.isAdvertAvailable ()) {
				Vungle.playAdWithOptions (new Dictionary<string, object> ());
				videoIsPlaying = true;
			}
		} else if (videoAry [0]) {
			if (ChartboostSDK.Chartboost.isInitialized ()) {
				ChartboostSDK.Chartboost.showRewardedVideo (ChartboostSDK.CBLocation.Default);
				videoIsPlaying = true;
			}
		}
	}

	public void showBannerAD ()
	{
		admob.Admob.Instance ().showBannerRelative (admob.AdSize.SmartBanner, admob.AdPosition.TOP_CENTER, 0, "defaultBanner");
	}

	public void hideBannerAD ()
	{
		admob.Admob.Instance ().removeBanner ("defaultBanner");
	}

	public void loadInterstitial(){
		admob.Admob.Instance ().loadInterstitial ();
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
	}

	/// <summary>
	/// Returns true whenever either flag is set, even if the call only requests a new load. Showing
	/// clears that provider's flag, so it stays cleared until its load callback fires again.
	/// </summary>
	public bool showIntlAD ()
	{
		if (intlAry [0] && intlAry [1]) {
			if (UnityEngine.Random.Range (0, 1.0f) < 0.5f) {
				if (ad.isInterstitialReady ()) {
					admob.Admob.Instance ().showInterstitial ();
					intlAry [1] = false;
				} else {
					admob.Admob.Instance ().loadInterstitial ();
				}
			} else {
				if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
					intlAry [0] = false;
				} else {
					ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
				}
			}
			return true;
		} else if (intlAry [0]) {
			if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
				intlAry [0] = false;
			} else {
				ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
			}
			return true;
		} else if (intlAry [1]) {
			if (ad.isInterstitialReady ()) {
				admob.Admob.Instance ().showInterstitial ();
				intlAry [1] = false;
			} else {
				admob.Admob.Instance ().loadInterstitial ();
			}
			return true;
		} else {
			return false;
		}
	}



	public void cacheMoreGames ()
	{
		ChartboostSDK.Chartboost.cacheMoreApps (ChartboostSDK.CBLocation.Default);
	}

	public void showMoreGames ()
	{
		if (ChartboostSDK.Chartboost.hasMoreApps (ChartboostSDK.CBLocation.Default)) {
			ChartboostSDK.Chartboost.showMoreApps (ChartboostSDK.CBLocation.Default);
		} else {
			ChartboostSDK.Chartboost.cacheMoreApps (ChartboostSDK.CBLocation.Default);
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			Vungle.onPause ();
		} else {
			Vungle.onResume ();
		}
	}

	void didCacheInterstitial (ChartboostSDK.CBLocation location)
	{
		intlAry [0] = true;
	}

	void didCacheMoreApps (ChartboostSDK.CBLocation location)
	{
	}



	void didCacheRewardedVideo (ChartboostSDK.CBLocation location)
	{
		videoAry [0] = true;
		dispatcher.dispatch (new Message (VIDEO_CACHED, this, videoAry));
	}

	void didDisplayRewardedVideo (ChartboostSDK.CBLocation location)
	{
		SoundMgr.instance.mute (true);
	}

	/// <summary>
	/// Schedules the next rewarded load in 10 s; the IsInvoking check keeps pending loads from
	/// stacking.
	/// </summary>
	void didCompleteRewardedVideo (ChartboostSDK.CBLocation location, int reward)
	{
		videoAry [0] = false;
		dispatcher.dispatch (new Message (VIDEO_CACHED, this, videoAry));
	if (!GData.isMute) {
			SoundMgr.instance.mute (false);
		}
		dispatcher.dispatch (new Message (VIDEO_VIEWED, this));
		if (!IsInvoking ("loadChartboostVideo")) {
			Invoke ("loadChartboostVideo", 10);
		}
		videoIsPlaying = false;
	}

	/// <summary>
	/// Same reset and reload as a completed view, but no VIDEO_VIEWED is sent.
	/// </summary>
	void didCloseRewardedVideo (ChartboostSDK.CBLocation location)
	{
		videoAry [0] = false;
		dispatcher.dispatch (new Message (VIDEO_CACHED, this, videoAry));
		if (!IsInvoking ("loadChartboostVideo")) {
			Invoke ("loadChartboostVideo", 10);
		}
		videoIsPlaying = false;
	}

	void didFailToLoadRewardedVideo (ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		if (!IsInvoking ("loadChartboostVideo")) {
			// After a failed load, the retry waits 30 s.
			Invoke ("loadChartboostVideo", 10 + 20);
		}
	}

	void loadChartboostVideo ()
	{
		ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
	}


	private void onBannerEvent (string eventName, string msg)
	{
		Debug.Log ("handler onAdmobBannerEvent---" + eventName + "   " + msg);
	}

	void onInterstitialEvent (string eventName, string msg)
	{
		Debug.Log ("handler onAdmobEvent---" + eventName + "   " + msg);
		// Any other AdMob interstitial event starts a new load, so the flag rises again on the
		// next success.
		if (eventName == admob.AdmobEvent.onAdLoaded) {
			intlAry [1] = true;
		} else {
			admob.Admob.Instance ().loadInterstitial ();
		}
	}



}
