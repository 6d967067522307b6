/*
 * On builds that are not Amazon builds, Awake creates two child objects. One holds a Google Play
 * lookup table pairing ten achievement aliases with Google ids, and the other holds an IAP helper.
 * When AndroidUtils.isAmazonBuild is true, Awake adds nothing, so that flag must be set before
 * this component wakes. Both objects are children of this object's transform.
 */
using UnityEngine;

public class AddGoogleItems : MonoBehaviour
{
    void Awake()
    {
        if (!AndroidUtils.isAmazonBuild)
        {
            GameObject gplay = new GameObject("GooglePlay");
            gplay.transform.parent = this.transform;
            // The block below reaches the table through GoogleSocialGamingLookUpData.instance
            // rather than the returned component, so it depends on instance pointing at this new
            // component once AddComponent returns.
            gplay.AddComponent<GoogleSocialGamingLookUpData>();
            {
                // Each of the ten slots gets a fresh LookupMap with currentValue 0 before its
                // alias and id are assigned below.
                GoogleSocialGamingLookUpData.instance.achievements = new GoogleSocialGamingLookUpData.LookupMap[10];
                for(int i = 0; i < 10; i++) 
                {
                    GoogleSocialGamingLookUpData.instance.achievements[i] = new GoogleSocialGamingLookUpData.LookupMap();
                    GoogleSocialGamingLookUpData.instance.achievements[i].currentValue = 0;
                }
	
	            // Each slot pairs one alias with one Google id, and the slot's position in the
	            // array is its index.
	            GoogleSocialGamingLookUpData.instance.achievements[0].supersonic_alias = "wbst_ach_upandrunning";
	            GoogleSocialGamingLookUpData.instance.achievements[0].google_id = "GOOGLE_ACHIEVEMENT_ID_0";
	            GoogleSocialGamingLookUpData.instance.achievements[1].supersonic_alias = "wbst_ach_easyexpert";
	            GoogleSocialGamingLookUpData.instance.achievements[1].google_id = "GOOGLE_ACHIEVEMENT_ID_1";
	            GoogleSocialGamingLookUpData.instance.achievements[2].supersonic_alias = "wbst_ach_bigstreak";
	            GoogleSocialGamingLookUpData.instance.achievements[2].google_id = "GOOGLE_ACHIEVEMENT_ID_2";
	            GoogleSocialGamingLookUpData.instance.achievements[3].supersonic_alias = "wbst_ach_hundredk";
	            GoogleSocialGamingLookUpData.instance.achievements[3].google_id = "GOOGLE_ACHIEVEMENT_ID_3";
	
	            GoogleSocialGamingLookUpData.instance.achievements[4].supersonic_alias = "wbst_ach_mediummaster";
	            GoogleSocialGamingLookUpData.instance.achievements[4].google_id = "GOOGLE_ACHIEVEMENT_ID_4";
	            GoogleSocialGamingLookUpData.instance.achievements[5].supersonic_alias = "wbst_ach_sectionmaster";
	            GoogleSocialGamingLookUpData.instance.achievements[5].google_id = "GOOGLE_ACHIEVEMENT_ID_5";
	            GoogleSocialGamingLookUpData.instance.achievements[6].supersonic_alias = "wbst_ach_sectionboss";
	            GoogleSocialGamingLookUpData.instance.achievements[6].google_id = "GOOGLE_ACHIEVEMENT_ID_6";
	            GoogleSocialGamingLookUpData.instance.achievements[7].supersonic_alias = "wbst_ach_headofhard";
	            GoogleSocialGamingLookUpData.instance.achievements[7].google_id = "GOOGLE_ACHIEVEMENT_ID_7";
	            GoogleSocialGamingLookUpData.instance.achievements[8].supersonic_alias = "wbst_ach_acedit";
	            GoogleSocialGamingLookUpData.instance.achievements[8].google_id = "GOOGLE_ACHIEVEMENT_ID_8";
                GoogleSocialGamingLookUpData.instance.achievements[9].supersonic_alias = "wbst_ach_sectionexpert";
                GoogleSocialGamingLookUpData.instance.achievements[9].google_id = "GOOGLE_ACHIEVEMENT_ID_9";
                
            }
			// As a child of this object, the helper is destroyed along with it.
			GameObject iapHelperObject = new GameObject("GoogleIAPHelper");
			iapHelperObject.transform.parent = this.transform;
			iapHelperObject.AddComponent<GoogleIAPHelper>();
        }
    }
    
    void Start()
    {
    }

    void Update()
    {
    }
}
