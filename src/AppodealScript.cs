using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Shows the ads through the Appodeal SDK. Lives in the first scene and is kept across scenes; a finished
/// rewarded video sends CallbackFunction to CallbackGO.
/// </summary>
public class AppodealScript : MonoBehaviour, IRewardedVideoAdListener
{
	public static AppodealScript Ref;
	public static GameObject CallbackGO;
	public static string CallbackFunction;
	public string AppKey;

	void Awake()
	{
		Ref = this;
		DontDestroyOnLoad(gameObject);
		Appodeal.initialize(AppKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO | Appodeal.MREC);
		Appodeal.setRewardedVideoCallbacks(this);
	}

	public void showInterstitial()
	{
		Appodeal.show(Appodeal.INTERSTITIAL);
	}

	public void showRewardedVideo()
	{
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}

	public void showBannerBottom()
	{
		Appodeal.show(Appodeal.BANNER_BOTTOM);
	}

	public void showBannerTop()
	{
		Appodeal.show(Appodeal.BANNER_TOP);
	}

	public void showBannerRect()
	{
		Appodeal.show(Appodeal.MREC);
	}

	public void hideBanner()
	{
		Appodeal.hide(Appodeal.BANNER);
	}

	public void hideBannerRect()
	{
		Appodeal.hide(Appodeal.MREC);
	}

	public void onRewardedVideoFinished(double amount, string name)
	{
		if (CallbackGO != null)
			CallbackGO.SendMessage(CallbackFunction);
	}
}
