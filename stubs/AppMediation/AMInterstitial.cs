// Stand-in for the AppMediation ad SDK: a full-screen interstitial ad.
namespace AppMediation.Api
{
	public class AMInterstitial : AMAd
	{
		protected override string AdKind
		{
			get { return "interstitial"; }
		}
	}
}
