/// <summary>
/// This class contains any Google Play related code. All Google Play calls should go through this class to ensure we have a consistent
/// API to work with.
/// </summary>
public static class GooglePlayHelper
{
	public static bool fromPopupSignIn;
	public static bool signInError;
	public static string signInErrorStr = string.Empty;

    public static void ShowGooglePlayPopup()
    {
        // Reset before the popup so later checks don't treat the sign-in as part of boot.
        AndroidUtils.fromBoot = false;
    }
}
