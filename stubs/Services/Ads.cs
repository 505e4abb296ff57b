// Stand-in for the ad network's manager (Appodeal). No ad network is reachable here, so no ad of any type is
// ever loaded and nothing is shown; it keeps whether the game asked for the banner.
public class AppodealManager
{
	public static AppodealManager Instance { get; internal set; } = new AppodealManager();
	public bool initialized { get; private set; }
	public bool bannerShown { get; private set; }

	public void Init() => initialized = true;
	public void showBanner() => bannerShown = true;
	public void hideBanner() => bannerShown = false;
	public bool hasInterstitial(int adTypes) => false;
	public bool showInterstitial() => false;
	public bool showSkippableVideo() => false;
	public bool showNonSkippableVideo() => false;
	public bool showRewardedVideo() => false;
}
