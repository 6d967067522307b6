/*
 * Decides each frame whether a bottom banner may show, and drives loading and removal through
 * AMAManager. When an AMAManager load fails, it falls back to a Common.FBAN banner. Banners are
 * allowed only when FrontEnd permits them, its bannerpossibletimer has run down to zero, and
 * no-adverts has not been bought. When banners switch from not allowed to allowed, a load is
 * forced immediately. A coroutine also reloads every 20 seconds once more than one section has
 * been started. Loading and removing both do nothing while the config value FlurryBannersOn is 0.
 */
using UnityEngine;
using System.Collections;
using Supersonic;

public class BannerAds : MonoBehaviour
{
    [System.Serializable]
    public class Settings
    {
        public string FB_placement_id;
    }

    public Settings iOS;
    public Settings android;
    public Settings amazon;

    public Settings settings { get; private set; }
    private bool banneradsPossible;
    private bool prevBanneradsPossible;
    private bool bannersJustTurnedOn;
    private static BannerAds m_component = null;

    public static BannerAds comp
    {
        get { return m_component; }
    }

    void Awake()
    {
        m_component = this;
        settings = null;
        // The android settings are used whatever the platform.
        settings = android;
    }

    // Use this for initialization
    private void Start()
    {
		StartCoroutine(LoadAndDisplayBanners());
    }

	private int toggle = 1;
    
    void Update()
    {
        banneradsPossible = false;

        // The timer counts down by frame time and is then clamped to between 0 and 2 seconds. So a
        // value of 5 is cut to 2 on the first frame, and banners wait about 2 more seconds.
        if (FrontEnd.comp.bannerpossibletimer > 0.0f) 
            FrontEnd.comp.bannerpossibletimer -= Time.deltaTime;
  
        if (FrontEnd.comp.bannerpossibletimer < 0.0f)
            FrontEnd.comp.bannerpossibletimer = 0.0f;

        if (FrontEnd.comp.bannerpossibletimer > 2.0f)
            FrontEnd.comp.bannerpossibletimer = 2.0f;

        // The exact comparison with zero works because the clamp above sets the timer to exactly
        // 0.
        if (FrontEnd.comp.BanneradsPossible && FrontEnd.comp.bannerpossibletimer == 0)
            banneradsPossible = true; 

        if (PlayerProgress.GetNoAdverts() == 1 || !banneradsPossible)
    	{
    		RemoveBanners();
    	}
        else if (!prevBanneradsPossible)
		{
			LoadAndDisplayBannersNow(true);
		}
        prevBanneradsPossible = banneradsPossible;
    }

    public void RemoveBanners( )
    {
    	int flurryBannersOn = ConfigHandler.GetInt("FlurryBannersOn");
        if( flurryBannersOn == 0 )
        	return;

		if( AMAManager.system.isShowingBanner )
		{
			AMAManager.system.RemoveBanner();
			// After the removal, RemoveBanner is called again at 1, 3 and 8 seconds.
			StartCoroutine(CleanUpStrayBanners());
		}
	}

	private IEnumerator CleanUpStrayBanners()
	{
	    yield return new WaitForSeconds (1);
		AMAManager.system.RemoveBanner();
	    yield return new WaitForSeconds (2);
		AMAManager.system.RemoveBanner();
	    yield return new WaitForSeconds (5);
		AMAManager.system.RemoveBanner();
	}

	private IEnumerator LoadAndDisplayBanners()
    {
    	while(true) {

	        // The wait comes first, so the first periodic reload happens at least 20 seconds after
	        // Start.
	        yield return new WaitForSeconds(20);

	        if( PlayerProgress.GetNumberOfSectionsStarted() > 1 )
	        {
		        // After a load forced by Update, the next periodic tick skips its reload and
		        // clears the flag.
		        if(!bannersJustTurnedOn)
		        {
		        	LoadAndDisplayBannersNow(false);
		        }
	        	bannersJustTurnedOn = false;
	        }
        }
    }

	private void LoadAndDisplayBannersNow(bool justTurnedOn)
	{
    	int flurryBannersOn = ConfigHandler.GetInt("FlurryBannersOn");
        if( flurryBannersOn == 0 )
        	return;

		// Banners from both networks are removed before a new load.
		Common.FBAN.Instance.RemoveBanner (settings.FB_placement_id);
		AMAManager.system.RemoveBanner();
		bannersJustTurnedOn = justTurnedOn;
		// Conditions are checked again, so a load is requested only if banners are still allowed
		// and adverts have not been bought.
		if (banneradsPossible && PlayerProgress.GetNoAdverts() == 0)
			AMAManager.system.LoadBanner(AmazonAdLoaded);
	}

	private void AmazonAdLoaded(bool success)
	{
		if (success)
		{
		}
		else
		{
			// Fallback banner, 50 high at the bottom of the screen; it is shown only if its own
			// load reports success.
			Common.FBAN.Instance.LoadBanner(settings.FB_placement_id, Common.FBAN.BannerHeight.BH50, Common.FBAN.BannerPosition.Bottom, FBAdLoaded);
		}
	}

	private void FBAdLoaded(bool success)
	{
		if (success)
		{
			Common.FBAN.Instance.ShowBanner(settings.FB_placement_id);
		}
	}
}
