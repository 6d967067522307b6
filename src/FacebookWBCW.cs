/*
 * Shares a completed puzzle or quest as a link and logs app events through the Facebook SDK. Start
 * stores this instance for the static comp accessor, which stays null until then, and subscribes
 * to the share dialog events. Post picks a title and image by Popup's post type and calls
 * FB.ShareLink; a successful result or share dialog event invokes postSuccessfulAction with true.
 */
using UnityEngine;
using FAA = Supersonic.FlurryWindowsBlackJackAnalytics;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using Prime31;
using Supersonic;

public class FacebookWBCW : MonoBehaviour
{

	static FacebookWBCW m_component = null;

	void Start ()
	{
		m_component = this;
		FacebookManager.shareDialogFailedEvent	+=	OnShareDialogFailed;
		FacebookManager.shareDialogSucceededEvent += OnShareDialogSucceeded;
	}

	public static FacebookWBCW comp {
		get {
			return m_component;
		}
	}

	public string solvedPuzzlePictureName = "1.png";

	/// <summary>
	/// Starts as a no-op, so the success handlers can invoke it before any listener is assigned.
	/// </summary>
	public static System.Action<bool,string> postSuccessfulAction = (a,b) => { return; };

	public void Post(string messagetopost)
	{
		bool postThis = true;
		
		string titleEndOfQuest = string.Empty;
		string descriptionOfQuest = messagetopost;

		string urlToDownload = string.Empty;

		
		if(Popup.comp.facebookposttype == 0)
		{
			titleEndOfQuest = TextDataCreator.comp.getPuzzleNameString(Grid.comp.validGrids[0]);
			
			urlToDownload = "https://cdn.example/images/PuzzleCompleted.png";
		}
		
		
		if(Popup.comp.facebookposttype == 1)
		{
			titleEndOfQuest = string.Empty;
			
			// Integer division maps every three beaten quests to one status level: 7 beaten gives
			// 7/3 = 2, plus 1, so the key is PCstatuslevel3Mess.
			string variableNameText = "PCstatuslevel" + ((PlayerProgress.GetNumberOfQuestsBeaten() / 3) + 1) + "Mess";
			
			titleEndOfQuest = TextHandler.GetString(variableNameText);
			
			urlToDownload = "https://cdn.example/images/QuestCompleted.png";
			
			
		}

		System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();

		props.Add("contentURL", TextHandler.GetString("MJfacebooklinkURLMess"));

		props.Add("title", titleEndOfQuest);
		props.Add("imageURL", urlToDownload);
		props.Add("description", descriptionOfQuest);

		if(postThis)
		{
			FB.ShareLink (new Uri (TextHandler.GetString("MJfacebooklinkURLMess")), titleEndOfQuest, messagetopost,
			              new Uri(urlToDownload),
			              HandleResult);
		}
	}

	protected void HandleResult(IResult result)
	{
		if (result == null)
		{
			return;
		}
		
		// Only a non-empty raw result counts as success; errors, cancels and empty results end
		// without calling the action.
		if (!string.IsNullOrEmpty (result.Error))
		{
  		}
		else if (result.Cancelled)
		{
        }
		else if (!string.IsNullOrEmpty (result.RawResult))
		{
			postSuccessfulAction.Invoke(true,string.Empty);
		}
		else
		{
		}
	}

	void OnShareDialogFailed(P31Error error)
	{
	}
	
	// called when the view controller is closed
	void OnShareDialogSucceeded(string result)
	{
		postSuccessfulAction.Invoke(true,string.Empty);
	}

	public void LogEvent(string eventName, FAA.EventParameters eventParams)
	{
		
		// The parameters are copied into a plain dictionary, the form FB.LogAppEvent takes, with
		// the last purchased tier passed as the event's value.
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		foreach (var curPair in eventParams)
		{
			dict.Add(curPair.Key, curPair.Value);
		}

		if (String.Compare(eventName, "FE_PURCHASE_MADE") == 0)
		{
			//http://developers.facebook.com/docs/reference/ios/current/constant/FBAppEventParameterNameCurrency/

			FB.LogAppEvent(eventName, PlayerProgress.lastPurchasedIAPTier, dict);
		}
		else
		{
			FB.LogAppEvent(eventName, PlayerProgress.lastPurchasedIAPTier, dict);
		}
	}
}
