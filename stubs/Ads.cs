// Stand-in (not the ads service): shows no ad and counts each one the game asks for.
namespace AppAdvisory.Ads
{
	public class Singleton<T> where T : new()
	{
		public static readonly T instance = new T();
	}

	public class AdsManager
	{
		public int interstitialsAsked, videoAdsAsked;

		public void ShowInterstitial() => interstitialsAsked++;
		public void ShowVideoAds() => videoAdsAsked++;
	}
}
