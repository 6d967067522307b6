/*
 * Static Android helpers and flags shared across the game. It holds build and launch flags, the
 * bundle id, and a lookup of the expansion-file directory through Android's Environment class.
 */
using UnityEngine;

public static class AndroidUtils
{
	public static bool isAmazonBuild = false;
	public static bool fromLBorAchievements = false;
	public static bool fbInitForLowSpecKindle = false;
    private static AndroidJavaClass Environment;
    private const string Environment_MEDIA_MOUNTED = "mounted";

    public static bool getLowSpecKindle() { return false;
	}

    public static string GetExpansionFilePath()
    {
        // The Java class handle is created on the first call and reused afterwards.
        if (Environment == null)
            Environment = new AndroidJavaClass("android.os.Environment");

        // Returns null unless the storage state is exactly "mounted", so callers must handle null.
        if (Environment.CallStatic<string>("getExternalStorageState") != Environment_MEDIA_MOUNTED)
        {
            return null;
        }

        using (var externalStorageDirectory = Environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
        {
            string primaryExternalStorage = externalStorageDirectory.Call<string>("getPath");

            // For example, a storage path of "/storage/emulated/0" gives
            // "/storage/emulated/0/Android/obb".
            return string.Empty + primaryExternalStorage + "/Android/obb";
        }
    }

    public static string bundleid = "com.valterix.wbst";

    public static string licenseKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

     public static bool fromBoot = true;

    /// <summary>
    /// Only writes the two pairs to the Unity log.
    /// </summary>
    public static void logEvent(string key1, string value1, string key2, string value2)
    {
        Debug.Log("logEvent " + key1 + "=" + value1 + " " + key2 + "=" + value2);
    }
}
