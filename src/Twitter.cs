using UnityEngine;

/// <summary>
/// Posts to Twitter through the phone's share page and pays NumTokensForTweet tokens.
/// </summary>
public class Twitter : MonoBehaviour
{
	private static Twitter m_component;
	public static Twitter comp { get { return m_component; } }

	void Awake()
	{
		m_component = this;
	}

	public void PostTweet(string text, int type)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(text));
		PlayerProgress.GiveTokens(Supersonic.ConfigHandler.GetInt("NumTokensForTweet"));
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_TWEETED_TO_TWITTER);
	}
}
