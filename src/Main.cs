/// <summary>
/// Values shared between the scenes' components.
/// </summary>
public static class Main
{
	public static string MGconfig = "moregames";
	public static bool coinsstorerewardedad;
	public static bool rewardscreenrewardedad;
	public static int rewardscreenrewardedadTokensToGive;
}
