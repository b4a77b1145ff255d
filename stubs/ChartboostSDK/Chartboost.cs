// Stand-in for the Chartboost SDK's rewarded video (an ad service, not rebuilt): a video is always cached
// when asked and always watched to the end. Its callbacks arrive on a later frame, raised from the stand-in
// object's Update, as the SDK raises them on Unity's main thread.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		public static bool isInitialized() { return true; }

		public static void cacheRewardedVideo(CBLocation location) { Later(() => didCacheRewardedVideo?.Invoke(location)); }

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("Chartboost rewarded video at " + location);
			Later(() =>
			{
				didDisplayRewardedVideo?.Invoke(location);
				didCompleteRewardedVideo?.Invoke(location, 1);
				didCloseRewardedVideo?.Invoke(location);
			});
		}

		static void Later(Action callback) { pending.Add(new KeyValuePair<int, Action>(Time.frameCount, callback)); }

		// A new SDK object starts without the listeners and requests of an earlier start.
		void Awake()
		{
			didDismissRewardedVideo = didCloseRewardedVideo = didClickRewardedVideo = didCacheRewardedVideo = didDisplayRewardedVideo = null;
			didCompleteRewardedVideo = null;
			pending.Clear();
		}

		void Update()
		{
			foreach (var callback in pending.FindAll(p => p.Key < Time.frameCount))
			{
				pending.Remove(callback);
				callback.Value();
			}
		}
	}
}
