using UnityEngine;
using System.Collections;
using System;
using Supersonic;

public class RateThisApp : MonoBehaviour
{
	public static event Action onRateNowOk = delegate {};
	public static event Action onRateNowCancel = delegate {};

	static RateThisApp m_Instance;
 	public static RateThisApp instance { get { return m_Instance; } }

	string m_Url;
	string m_Title;
	string m_Message;
	int m_LaunchCount;
 	int m_HoursBetweenPrompts;

	#region Lifecycle

	void Awake() { m_Instance = this; }

	IEnumerator Start()
	{
		// The review URL and texts come from config, so nothing is read until the config handler
		// is ready.
		yield return StartCoroutine( Supersonic.ConfigHandler.WaitUntilReady() );
        NativeMessageHandler.onMessage += HandleNativeMessage;
		
		m_Url = Supersonic.ConfigHandler.GetString( "iTunesReviewURL.Free" );
		m_Title = Supersonic.TextHandler.GetString( "ratethisappMess" );
		m_Message = Supersonic.TextHandler.GetString( "MJratethisappdescMess" );

		// listen for the cancel/ok event anytime a dialog is shown
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += s =>
		{
			if( s == "Cancel" )
				onRateNowCancel();
			else if( s == "OK!" )
				onRateNowOk();
		};

		Prime31.EtceteraAndroidManager.askForReviewWillOpenMarketEvent += () =>
		{
			onRateNowOk();
		};
	}
	#endregion

	public void RateNow()
	{
		// begin prompting for a review now
		if(AndroidUtils.isAmazonBuild)
		{
			Prime31.EtceteraAndroid.askForReviewNow( m_Title, m_Message, true );
		}
		else
		{
			Prime31.EtceteraAndroid.askForReviewNow(m_Title, m_Message, false);
		}
	}

	/// <summary>
	/// Compiled only when AUTO_RATE is defined; otherwise calls are removed.
	/// </summary>
	[System.Diagnostics.Conditional("AUTO_RATE")]
	void AutoRate()
	{
		// begin prompting for a review now
		if(AndroidUtils.isAmazonBuild)
		{
			m_LaunchCount = Supersonic.ConfigHandler.GetInt( "iOSRateThisApp", 0 );
			// The second argument is a field of the key's line: field 0 holds the launch count and
			// field 1 the hours between prompts.
			m_HoursBetweenPrompts = Supersonic.ConfigHandler.GetInt( "iOSRateThisApp", 1 );
			Prime31.EtceteraAndroid.askForReview(m_LaunchCount, 0, m_HoursBetweenPrompts, m_Title, m_Message, true);
		}
	}

    /// <summary>
    /// Maps messages sent from the native side onto the same ok and cancel events.
    /// </summary>
    void HandleNativeMessage( string message )
    {
        if( message == "IOS_RATENOW_CANCEL" )
            onRateNowCancel();
        else if( message == "IOS_RATENOW_OK" )
			onRateNowOk();
    }
}
