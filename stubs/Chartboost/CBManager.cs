// Stand-in for Chartboost's CBManager: the events CBBinding raises (shown, failed to load).
using System;

namespace Chartboost
{
	public static class CBManager
	{
		public enum CBImpressionError
		{
			Internal
		}

		public static Action<string> didShowInterstitialEvent;
		public static Action didShowMoreAppsEvent;
		public static Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static Action<CBImpressionError> didFailToLoadMoreAppsEvent;
	}
}
