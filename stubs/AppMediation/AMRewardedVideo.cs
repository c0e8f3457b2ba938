// Stand-in for the AppMediation ad SDK: a rewarded video ad, which reports its reward when watched to the end.
using System;

namespace AppMediation.Api
{
	public class AMRewardedVideo : AMAd
	{
		public event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;
		// Nobody taps an ad here, so it is never raised.
		public event EventHandler OnAdDidClick;

		// The reward set up for the placement on the ad network.
		public string rewardCurrency = "reward";
		public int rewardAmount = 1;

		protected override string AdKind
		{
			get { return "rewarded video"; }
		}

		protected override void Completed()
		{
			if (OnAdDidCompleteWithReward != null) OnAdDidCompleteWithReward(this, new AMRewardEventArgs(rewardCurrency, rewardAmount));
		}
	}
}
