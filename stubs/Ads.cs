// Stand-ins for the ad SDKs (Vungle, Chartboost, AdMob): ad services, so nothing is shown, only
// logged. A request to cache or load an ad succeeds on a later frame; showing one raises its start
// or display event, then its completion and close events on a later frame; a banner keeps whether
// it is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	static bool available;

	public static void init (string androidAppId, string iosAppId, string winAppId)
	{
		cache ();
	}

	static void cache ()
	{
		Host.nextFrame (() => {
			available = true;
			if (adPlayableEvent != null) {
				adPlayableEvent (true);
			}
		});
	}

	public static bool isAdvertAvailable ()
	{
		return available;
	}

	public static void playAdWithOptions (Dictionary<string, object> options)
	{
		available = false;
		Debug.Log ("Vungle: video shown");
		if (onAdStartedEvent != null) {
			onAdStartedEvent ();
		}
		Host.nextFrame (() => {
			if (onAdFinishedEvent != null) {
				onAdFinishedEvent (new AdFinishedEventArgs { IsCompletedView = true });
			}
			cache ();
		});
	}

	public static void onPause ()
	{
	}

	public static void onResume ()
	{
	}

	internal static void reset ()
	{
		adPlayableEvent = null;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
		available = false;
	}
}

namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal
	}

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ();
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial, didCloseInterstitial, didCacheMoreApps;
		public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didCloseRewardedVideo;
		/// <summary>
		/// No method in this stub raises the load-failure events, so caching always succeeds on the
		/// next frame; the real Chartboost SDK reports failed loads through them.
		/// </summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		static bool interstitial, moreApps;
		// The ad shown last: "interstitial", "moreApps" or "rewardedVideo".
		public static string shown;

		static void raise (Action<CBLocation> e, CBLocation l)
		{
			if (e != null) {
				e (l);
			}
		}

		/// <summary>
		/// Fixed at true here; the real Chartboost returns false until its SDK has started.
		/// </summary>
		public static bool isInitialized ()
		{
			return true;
		}

		public static void cacheInterstitial (CBLocation l)
		{
			Host.nextFrame (() => {
				interstitial = true;
				raise (didCacheInterstitial, l);
			});
		}

		public static bool hasInterstitial (CBLocation l)
		{
			return interstitial;
		}

		public static void showInterstitial (CBLocation l)
		{
			interstitial = false;
			shown = "interstitial";
			Debug.Log ("Chartboost: interstitial shown");
			Host.nextFrame (() => raise (didCloseInterstitial, l));
		}

		public static void cacheMoreApps (CBLocation l)
		{
			Host.nextFrame (() => {
				moreApps = true;
				raise (didCacheMoreApps, l);
			});
		}

		public static bool hasMoreApps (CBLocation l)
		{
			return moreApps;
		}

		public static void showMoreApps (CBLocation l)
		{
			moreApps = false;
			shown = "moreApps";
			Debug.Log ("Chartboost: more-games page shown");
		}

		public static void cacheRewardedVideo (CBLocation l)
		{
			Host.nextFrame (() => raise (didCacheRewardedVideo, l));
		}

		public static void showRewardedVideo (CBLocation l)
		{
			shown = "rewardedVideo";
			Debug.Log ("Chartboost: rewarded video shown");
			raise (didDisplayRewardedVideo, l);
			Host.nextFrame (() => {
				if (didCompleteRewardedVideo != null) {
					didCompleteRewardedVideo (l, 1);
				}
				raise (didCloseRewardedVideo, l);
			});
		}

		internal static void reset ()
		{
			didCacheInterstitial = didCloseInterstitial = didCacheMoreApps = null;
			didCacheRewardedVideo = didDisplayRewardedVideo = didCloseRewardedVideo = null;
			didFailToLoadInterstitial = didFailToLoadRewardedVideo = null;
			didCompleteRewardedVideo = null;
			interstitial = moreApps = false;
			shown = null;
		}
	}
}

namespace admob
{
	public delegate void AdmobEventHandler (string eventName, string msg);

	public class AdmobEvent
	{
		public const string onAdLoaded = "onAdLoaded";
		public const string onAdClosed = "onAdClosed";
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdPosition
	{
		public const int TOP_CENTER = 1;
	}

	public class Admob
	{
		static Admob _instance;
		public event AdmobEventHandler bannerEventHandler, interstitialEventHandler;
		bool ready;
		public bool bannerShown, interstitialShown;

		public static Admob Instance ()
		{
			return _instance ?? (_instance = new Admob ());
		}

		/// <summary>
		/// Does nothing in this stub; the real plugin sets up the banner and interstitial units
		/// with these ids.
		/// </summary>
		public void initAdmob (string bannerID, string fullID)
		{
		}

		void raise (AdmobEventHandler e, string eventName)
		{
			if (e != null) {
				e (eventName, "");
			}
		}

		public void showBannerRelative (AdSize size, int position, int marginY, string instanceName)
		{
			bannerShown = true;
			Debug.Log ("AdMob: banner shown");
			Host.nextFrame (() => raise (bannerEventHandler, AdmobEvent.onAdLoaded));
		}

		public void removeBanner (string instanceName)
		{
			bannerShown = false;
			Debug.Log ("AdMob: banner removed");
		}

		public void loadInterstitial ()
		{
			Host.nextFrame (() => {
				ready = true;
				raise (interstitialEventHandler, AdmobEvent.onAdLoaded);
			});
		}

		public bool isInterstitialReady ()
		{
			return ready;
		}

		public void showInterstitial ()
		{
			ready = false;
			interstitialShown = true;
			Debug.Log ("AdMob: interstitial shown");
			Host.nextFrame (() => raise (interstitialEventHandler, AdmobEvent.onAdClosed));
		}

		internal static void reset ()
		{
			_instance = null;
		}
	}
}
