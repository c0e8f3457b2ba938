// Stand-in for the AppMediation ad SDK: the reward a finished rewarded video reports.
using System;

namespace AppMediation.Api
{
	public class AMRewardEventArgs : EventArgs
	{
		public string currency { get; private set; }
		public int amount { get; private set; }

		public AMRewardEventArgs(string currency, int amount)
		{
			this.currency = currency;
			this.amount = amount;
		}
	}
}
