// Stand-in for the Google Mobile Ads SDK (an ad service, not rebuilt): the request, size, banner and
// event-argument types that the game and the plugin's interfaces name, and the native iOS bridge (Externs)
// that the plugin's Utils calls. No ad is fetched: a banner prints what it would load.
using System;
using System.Collections.Generic;
using GoogleMobileAds.iOS;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		AdRequest(Builder builder) { TestDevices = new List<string>(builder.testDevices); }

		public List<string> TestDevices { get; private set; }
		public List<string> Keywords { get; } = new List<string>();
		public DateTime? Birthday { get; }
		public Gender? Gender { get; }
		public bool? TagForChildDirectedTreatment { get; }
		public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

		public class Builder
		{
			internal readonly List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() { return new AdRequest(this); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
		readonly string name;
		AdSize(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize adSize;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.adSize = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			var nativeRequest = Utils.BuildAdRequest(request);
			Debug.Log("Banner " + adUnitId + " " + adSize + " " + position + ": " + Externs.Describe(nativeRequest));
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs { }
}

namespace GoogleMobileAds.iOS
{
	/// <summary>
	/// The native plugin's request calls: a request handle numbers the list of what it was given.
	/// </summary>
	internal class Externs
	{
		static readonly List<List<string>> requests = new List<List<string>>();

		static void Keep(IntPtr request, string what) { requests[(int)request - 1].Add(what); }

		internal static string Describe(IntPtr request) { return string.Join(", ", requests[(int)request - 1]); }

		internal static IntPtr GADUCreateRequest()
		{
			requests.Add(new List<string>());
			return (IntPtr)requests.Count;
		}

		internal static void GADUAddKeyword(IntPtr request, string keyword) { Keep(request, "keyword " + keyword); }
		internal static void GADUAddTestDevice(IntPtr request, string deviceId) { Keep(request, "test device " + deviceId); }
		internal static void GADUSetBirthday(IntPtr request, int year, int month, int day) { Keep(request, "birthday " + year + "-" + month + "-" + day); }
		internal static void GADUSetGender(IntPtr request, int genderEnum) { Keep(request, "gender " + (GoogleMobileAds.Api.Gender)genderEnum); }
		internal static void GADUTagForChildDirectedTreatment(IntPtr request, bool childDirectedTreatment) { Keep(request, "child directed " + childDirectedTreatment); }
		internal static void GADUSetExtra(IntPtr request, string key, string value) { Keep(request, "extra " + key + "=" + value); }
		internal static void GADUSetRequestAgent(IntPtr request, string requestAgent) { Keep(request, "agent " + requestAgent); }
	}
}
