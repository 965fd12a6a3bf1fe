/*
 * Shows a banner ad at the bottom of the screen using the Google Mobile Ads SDK. Start initializes
 * the SDK, creates a smart-size banner and requests an ad; Hide and Show then toggle that one
 * banner, so they need Start to have run first.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class AdMobManager : MonoBehaviour {
	public static AdMobManager instance = null;

	BannerView bannerView;

	string appID = "ca-app-pub-0000000000000000~0000000000";
	string bannerID = "ca-app-pub-0000000000000000/0000000000";

    public void Start()
	{
		instance = this;
		// Keeps this object alive across scene loads so the same banner and instance stay in use.
		DontDestroyOnLoad(this);
		 // Initialize the Google Mobile Ads SDK.
         MobileAds.Initialize(appID);
		 bannerView = new BannerView(bannerID, AdSize.SmartBanner,AdPosition.Bottom);
		 AdRequest request = new AdRequest.Builder().Build();
		 bannerView.LoadAd(request);
	}

	public void Hide()
	{
		bannerView.Hide();
	}

	public void Show()
	{
		bannerView.Show();
	}
}
