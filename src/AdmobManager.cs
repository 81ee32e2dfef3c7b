/*
 * Sets up one AdMob banner through the AndroidAdMobController singleton when Start runs. The
 * banner's ad unit id is chosen from PlatformManager.platform. Update then keeps the banner hidden
 * every frame while PanelManager shows the guide, load, start or wait panel. Other code toggles
 * the banner through BannerShow and BannerHide, which do nothing until CreateBanner has stored a
 * banner. Requests for an in-app purchase coming from an ad are answered with a popup and a
 * success resolution.
 */
using UnityEngine;
using UnionAssets.FLE;

public class AdmobManager : Singleton<AdmobManager>
{
    GoogleMobileAdBanner banner;
	
	/// <summary>
	/// Set true by OnInterstisialsLoaded and false by OnInterstisialsOpen.
	/// </summary>
	bool IsInterstisialsAdReady = false;

    /// <summary>
    /// Static, so the id chosen in Start is shared by every instance.
    /// </summary>
    static string MY_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    void Start()
    {

        // On any other platform the id keeps its initial value.
        if (PlatformManager.platform == PLATFORMTYPE.ANDROID)
        {

            MY_BANNERS_AD_UNIT_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";

        }
        else if (PlatformManager.platform == PLATFORMTYPE.IOS)
        {
            MY_BANNERS_AD_UNIT_ID = "YOUR_IOS_BANNER_AD_UNIT_ID";

        }

        // Init receives the id chosen above, so the platform check has to run first.
        SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.instance.SetGender(GoogleGender.Male);
        SA_Singleton<AndroidAdMobController>.instance.AddKeyword("game");
        SA_Singleton<AndroidAdMobController>.instance.SetBirthday(1989, AndroidMonth.MARCH, 18);
        SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(false);

        // OnInAppRequest runs whenever the controller dispatches this event.
        SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_ad_purchase_request", OnInAppRequest);

        CreateBanner();
    }
	
	public void CreateBanner(){
		banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
	}
	
	void Update()
	{
		if(banner!=null){
			// Update only hides the banner and never shows it, so after leaving these panels
			// something must call BannerShow.
			if(PanelManager.nowPanel == MAINPANELTYPE.GUIDE || 
				PanelManager.nowPanel == MAINPANELTYPE.LOAD || 
				PanelManager.nowPanel == MAINPANELTYPE.START || 
				PanelManager.nowPanel == MAINPANELTYPE.WAIT){
				banner.Hide();
			}
		}
	}

	public void BannerHide()
	{
		if (banner != null)
		{
			banner.Hide();
		}
	}

	public void BannerShow()
	{
		if (banner != null)
		{
			banner.Show();
		}
	}

    void BannerRefresh()
    {
        if (banner != null)
        {
            banner.Refresh();
        }
    }

    void OnInterstisialsLoaded()
    {
        IsInterstisialsAdReady = true;
    }

    void OnInterstisialsOpen()
    {
        IsInterstisialsAdReady = false;
    }

    void OnInAppRequest(CEvent e)
    {
        // The cast throws InvalidCastException if the event carries a non-string payload.
        string productId = (string)e.data;

        AN_PoupsProxy.showMessage("In App Request", "In App Request for product Id: " + productId + " received");

        SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
    }
}
