/*
 * Counts finished rounds and, once roundsToVideo is reached, blocks UI input for about two seconds
 * while it shows either a rate-the-game prompt or an ad. Ads are tried along a fallback chain
 * (rewarded, non-skippable, skippable, interstitial) that ends in the game's own self ad. The
 * object survives scene loads, so the counters carry over from scene to scene.
 */
using UnityEngine;
using System.Collections;
public class MonetizerScript : MonoBehaviour {

	public GameObject eventSystem;

	public GameObject rateOurGame;

	/// <summary>
	/// rounds counts finished rounds since the last ad or prompt, and ads counts ads shown since
	/// the last rate prompt; both live only for the session.
	/// </summary>
	public int rounds;
	public int roundsToVideo;
	public int ads;
	public int adsToRate;

	private void SpinCarousel()
	{
		GameModes GM = GameObject.FindGameObjectWithTag("GameModes").GetComponent<GameModes>();
		
		if (GM != null)
		{
			GM.PlayCarousel();
		}
	}

	public enum InterstitialType { Rewarded, Interstitial, SelfAd, Skippable, NonSkippable }

	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		AppodealManager.Instance.Init();
	}
	public IEnumerator RoundFinished()
	{
		rounds++;
		
		// Looked up on every call, because this object outlives the scene whose EventSystem it
		// disables.
		eventSystem = GameObject.Find("EventSystem");
		
		// Starts at 3 and grows by 4 after each prompt, so the prompt comes after 3, then 7, then
		// 11 ads; at 11 it is switched off for good.
		this.adsToRate = PlayerPrefs.GetInt("AdsToRate", 3);
		
		if (rounds >= roundsToVideo)
			eventSystem.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		bool success = false;

		if (rounds >= roundsToVideo)
		{	
			// If it's time to rate the game
			if (ads == adsToRate && PlayerPrefs.GetInt("ShowRateOurGame", 1) == 1)
			{	
				AppodealManager.Instance.hideBanner();
				GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().ShowRateGame();
				if (adsToRate >= 11)
					PlayerPrefs.SetInt("ShowRateOurGame", 0);
				else
					PlayerPrefs.SetInt("AdsToRate", adsToRate + 4);
				ads = 0;
				rounds = 0;
			}
			else
			{
				// Appodeal
				success = ShowInterstitial(InterstitialType.Interstitial);
				
				// Resets rounds only when something was shown; since the chain ends in SelfAd,
				// this is always the case.
				rounds = success ? 0 : rounds;
				ads += success ? 1 : 0;
			}
		}
				
		yield return new WaitForSeconds(1.0f);
		
		// Input comes back one second after the ad or prompt call, or two seconds after the round
		// if nothing was due.
		eventSystem.SetActive(true);
	}

	/// <summary>
	/// Integer entry point: 1 starts the chain at the interstitial, 3 at the rewarded video, and
	/// any other value does nothing.
	/// </summary>
	public void ShowInterstitial(int mode)
	{
		switch(mode)
		{
		case 1:
			ShowInterstitial(InterstitialType.Interstitial);
			break;
		case 3:
			ShowInterstitial(InterstitialType.Rewarded);
			break;
		}
	}

	/// <summary>
	/// Each type that has nothing available falls through to the next one down. SelfAd always
	/// reports success, so every call returns true.
	/// </summary>
	bool ShowInterstitial(InterstitialType type)
	{
		bool success = false;
		
		switch(type)
		{
		case InterstitialType.Rewarded:
			if (AppodealManager.Instance.hasInterstitial (128))
			{
				success = true;
				AppodealManager.Instance.showRewardedVideo();
			}
			else
				success = ShowInterstitial(InterstitialType.NonSkippable);
			break;
		case InterstitialType.NonSkippable:
			if (AppodealManager.Instance.hasInterstitial (128))
			{
				success = true;
				AppodealManager.Instance.showNonSkippableVideo();
			}
			else
				success = ShowInterstitial(InterstitialType.Skippable);
			break;
		case InterstitialType.Skippable:
			if (AppodealManager.Instance.hasInterstitial (2))
			{
				success = true;
				AppodealManager.Instance.showSkippableVideo();
			}
			else
				success = ShowInterstitial(InterstitialType.Interstitial);
			break;
		case InterstitialType.Interstitial:
			if (AppodealManager.Instance.hasInterstitial (1))
			{
				success = true;
				AppodealManager.Instance.showInterstitial();
			}
			else
				success = ShowInterstitial(InterstitialType.SelfAd);
			break;
		case InterstitialType.SelfAd:
			success = true;
			
			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().ShowSelfAd();
			break;
		}
		
		return success;
	}

	/// <summary>
	/// true shows the banner, false hides it.
	/// </summary>
	public void SwitchBanners(bool b)
	{
		if (b)
			AppodealManager.Instance.showBanner();
		else
			AppodealManager.Instance.hideBanner();
	}
}
