// Stand-in for the Google Mobile Ads plug-in (no ad network here): an interstitial that loads at once and, when shown, is shown to the end; each step writes a log line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		internal readonly List<string> keywords = new List<string>();

		public class Builder
		{
			readonly AdRequest mRequest = new AdRequest();

			public Builder AddKeyword (string keyword)
			{
				mRequest.keywords.Add(keyword);
				return this;
			}

			public AdRequest Build () { return mRequest; }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class InterstitialAd
	{
		readonly string mAdUnitId;
		bool mLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable 0067 // never raised: loading never fails, and nobody taps the ad
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 0067

		public InterstitialAd (string adUnitId) { mAdUnitId = adUnitId; }

		public void LoadAd (AdRequest request)
		{
			EngineHost.Emit("[ads] interstitial load " + mAdUnitId + " keywords=" + string.Join(",", request.keywords));
			mLoaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded () { return mLoaded; }

		// One load, one show: the ad opens, runs to the end and closes.
		public void Show ()
		{
			if (!mLoaded) return;
			mLoaded = false;
			EngineHost.Emit("[ads] interstitial shown " + mAdUnitId);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			EngineHost.Emit("[ads] interstitial closed " + mAdUnitId);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
