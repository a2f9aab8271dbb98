// Stand-ins for the ad services (Unity Ads, Vungle) and the SoundKit audio plug-in. Unity Ads
// always has an ad ready and reports it fully watched; Vungle has no video here.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isReady()
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Advertisement shown");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}

public static class VungleAndroid
{
	public static bool isVideoAvailable()
	{
		return false;
	}

	public static void playModalAd()
	{
	}
}

public class SoundKit
{
	public class SKSound
	{
		public AudioSource audioSource;
	}

	public static SoundKit instance = new SoundKit();
	public SKSound backgroundSound;
}
