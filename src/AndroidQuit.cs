using UnityEngine;
using Supersonic;

/// <summary>
/// Handles the Android back key: it closes overlays, then acts according to Example.backStatus.
/// </summary>
public class AndroidQuit : MonoBehaviour
{
    public static bool morePressed = false;

    void Start()
    {
        Debug.Log("QUIT BUTTON START");
        morePressed = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("QUIT BUTTON SHOWN");

            // if titles shown, make them invisible
            Debug.Log("AW Here1 MapMode = " + mapMode);
            // Titles, tutorial and cards are hidden before the popup check, so they close even
            // when the press only dismisses a popup.
            Titles.comp.titleboxContainer.hiddenRecursive = true;
            // if tutorial shown, make those invisible too as we don't want to confuse the player

            Tutorials.comp.restoreDisabledButtons();

            Tutorials.comp.tutorialContainer.hiddenRecursive = true;
            FrontEnd.comp.fadebackground.hidden = true;
            Tutorials.comp.doingTutorial = false;
            Tutorials.comp.tutorialStatus = Tutorials.tutorialstatus.START;
            // Timer state is restored from the tutorial before that flag is cleared, so the order
            // matters.
            Example.comp.updateTimeFlag = Tutorials.comp.restartTimerFlag;
            Tutorials.comp.restartTimerFlag = false;

            // if cards shown, make sure all off.
            FrontEnd.comp.SwitchAllCardsOnOff(false);

            // first look at if we are on a popup. Cancel that.

            if (Popup.comp.doingPopup)
            {
                if (!Popup.comp.backButton.hidden)
                    Popup.comp.processBackButtonPress();
                else
                    Popup.comp.processXButtonPress();
                // Return here so one press only closes the popup.
                return;
            }
            else
            {
                // are we on the main screen, with 'Exit' button and such like?
                if (Example.backStatus == 0)
                {
					Quit();
                }
                if (Example.backStatus == 1) // Are we on the level selection screen?
                {
                    // goback to Completed screen
                    FrontEnd.comp.fadeDir = 1.0f;
                    FrontEnd.comp.fadeVal = 0.0f;
                    Example.newGameStatus = 0;
                }
                if (Example.backStatus == 2) // Are we in the middle of a game?
                {
                    PlayerProgress.Settouchedpausebutton();
                    Popup.comp.doingPopup = true;
                    Popup.comp.popupStatus = Popup.popupstatus.START;
                    Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
                    Example.comp.updateTimeFlag = false;
                }
            }
        }

        // Runs every frame, removing the top banner for players who have turned adverts off.
        if (PlayerProgress.GetNoAdverts() == 1)
        {
    		FAAManager.system.RemoveAd(Example.topBannerAdSpace);
        }

    }

    void OnDestroy()
    {
        Debug.Log("QUIT BUTTON DESTROY");
    }

    void alertButtonClickedEvent(string positiveButton)
    {
        Debug.Log("alertButtonClickedEvent " + positiveButton);
        if (string.Compare(positiveButton, TextHandler.GetString("okMess"), true) == 0)
        {
            LocalNotifications.instance.CancelAll();
            Quit();
        }
    }

    public static bool mapMode = true;

    void OnApplicationQuit()
    {
        Debug.Log("QUIT OnApplicationQuit ");
    }

    /// <summary>
    /// When the app regains focus after the "more" action, the open popup is dismissed and its
    /// timer restarted.
    /// </summary>
    void OnApplicationFocus(bool state)
    {
        if (state == true)    // If the player is back..
        {
            if (morePressed == true)
            {
                Popup.comp.restartTimerFlag = true;
                Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
            }
            morePressed = false;
        }
    }
    
    /// <summary>
    /// Sends the activity to the background instead of ending the process.
    /// </summary>
    void Quit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call<bool>("moveTaskToBack", true);
        }
    }
}
