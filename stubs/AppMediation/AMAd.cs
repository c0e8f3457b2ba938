// Stand-in for the AppMediation ad SDK: what interstitials and rewarded videos share (loading and showing).
using System;

namespace AppMediation.Api
{
	public abstract class AMAd
	{
		public event EventHandler OnAdDidShow;
		public event EventHandler OnAdDidClose;

		bool loaded;

		protected abstract string AdKind { get; }

		public void Load()
		{
			if (AMSDK.HasFill())
			{
				loaded = true;
			}
		}

		public bool IsLoaded()
		{
			return loaded && AMSDK.HasFill();
		}

		// An ad is used up by showing it and plays through at once; Load must be called again for the next one.
		public void Show()
		{
			if (!IsLoaded()) return;

			loaded = false;
			Console.WriteLine("[ad] " + AdKind + " shown");
			if (OnAdDidShow != null) OnAdDidShow(this, EventArgs.Empty);
			Completed();
			if (OnAdDidClose != null) OnAdDidClose(this, EventArgs.Empty);
		}

		protected virtual void Completed()
		{
		}
	}
}
