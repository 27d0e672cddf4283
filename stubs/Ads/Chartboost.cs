// Stand-in for the Chartboost ad SDK (an ad service, not rebuilt): it remembers which locations
// have an interstitial cached and logs what it would show.
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		private static readonly HashSet<string> cached = new HashSet<string>();

		public static void init()
		{
			Debug.Log("[ads] Chartboost init");
		}

		public static void cacheInterstitial(string location)
		{
			cached.Add(location);
		}

		public static bool hasCachedInterstitial(string location)
		{
			return cached.Contains(location);
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("[ads] Chartboost shows the interstitial at " + location);
			cached.Remove(location);
		}
	}
}
