/*
 * Handles the X (close) button and button 0 (the main button) for whichever popup `popupID` names.
 * Neither method opens or closes anything itself. Each records the press in `buttonPress`,
 * branches on the popup id and writes shared fields: `popupStatus` (`DISMISS_POPUP` to close,
 * `GOTO_MENU` to show `popupMenuArray[popupMenuArrayIndex]`), `restartTimerFlag` and
 * `backToMapModeFlag`. Moving forward pushes a popup id by incrementing `popupMenuArrayIndex` and
 * then writing that slot, so the current popup stays one entry below. Buying a hint card spends
 * coins and queues the matching `CONFIRM_*` popup; button 0 on that confirm popup then applies the
 * card and lowers its stored count by one.
 */
using UnityEngine;

public partial class Popup : MonoBehaviour {

    /// <summary>
    /// Plays the X sound before the switch, so every call makes that sound, even for popup ids with
    /// no case here. For ids not listed (for example `THEMED_SECTION_BEATEN`, `FIVE_MORE_CARDS`,
    /// `SHOW_SECTION_REWARD`, `SHOW_QUEST_REWARD`), `popupStatus` and `restartTimerFlag` are left
    /// as they were, so X closes nothing.
    /// </summary>
    public void processXButtonPress() {
        Sfx.instance.Play("xbutton");        
        // 255 marks an X press and keeps it apart from the numbered buttons;
        // `processPopupButtonPress0` stores 0.
        buttonPress = 255;

        switch (popupID) {
             case popupid.MAIN_GAME_PAUSE:
            case popupid.STORE_MENU:
            case popupid.STORE_COINS:
            case popupid.STORE_TOKENS:
            case popupid.STORE_BUNDLES:
            case popupid.QUESTS_MENU:
            case popupid.PROFILE_MENU:
            case popupid.PROFILE_TROPHIES:
            case popupid.PROFILE_ACHIEVEMENTS:
            case popupid.PROFILE_STATS:
            case popupid.SETTINGS_MENU:
            case popupid.SETTINGS_AUDIO:
            case popupid.SETTINGS_HELP:
            case popupid.SETTINGS_CREDITS:
            case popupid.SETTINGS_NOTICES:
            case popupid.ACHIEVEMENT_STREAK:
            case popupid.ACHIEVEMENT_BIGSCORE:
            case popupid.ACHIEVEMENT_CARDSREMAINING:
            case popupid.ACHIEVEMENT_X_SECTIONS_FOUND:
            case popupid.SHOW_TROPHY:
            case popupid.BUY_TROPHY:
            case popupid.GIVE_DAILY_REWARDS:
            case popupid.DAILY_REWARDS:
            case popupid.PURCHASE_FAIL:
            case popupid.PURCHASE_CANCELLED:
            case popupid.PURCHASE_BUNDLES_SUCCESS:
            case popupid.PURCHASE_TOKENS_SUCCESS:
            case popupid.PURCHASE_COINS_SUCCESS:
            case popupid.PURCHASE_SPECIALS_SUCCESS:
            case popupid.PURCHASE_RESTORE_SUCCESS:
            case popupid.PURCHASE_RESTORE_FAIL:
            case popupid.PRE_STORE_COINS:
            case popupid.PRE_STORE_TOKENS:
            case popupid.PRE_STORE_BUNDLES:
            case popupid.FREE_TOKEN:
            case popupid.SHOWING_CHARTBOOST:
            case popupid.PROMOTE_THE_SALE:
            case popupid.PROMOTE_SPECIALOFFER1:
            case popupid.PROMOTE_SPECIALOFFER2:
            case popupid.PROMOTE_SPECIALOFFER3:
            case popupid.PROMOTE_SPECIALOFFER4:                                    
            case popupid.EVERYTHING_FOUND:
            case popupid.USED_UP_FLURRY_ADS:
            case popupid.FLURRY_ADS_NOT_AVAILABLE:
            case popupid.FLURRY_ADS_ERROR:            
            case popupid.MAIN_MENU_RETURN:
            case popupid.SETTINGS_HELP_AT_START:
            case popupid.CONFIRM_UNDO:
            case popupid.CONFIRM_SHUFFLE:
            case popupid.CONFIRM_FREEMOVE:
            case popupid.CONFIRM_SUITCHANGER:
            case popupid.CONFIRM_JOKER:
            case popupid.CONFIRM_EVILJOKER:
                // Exact float comparison: the timer restart is skipped only when `viewModeAim` is
                // exactly 1, and any other value, including one part way between states, sets the
                // restart flag.
                if (Grid.comp.viewModeAim == 1f) {
                    restartTimerFlag = false;
                }
                else {
                    restartTimerFlag = true;
                }
                // Only the audio settings popup calls `SetMusicAndSfxVolume` on close, and it does
                // so before the dismiss status is set.
                if (popupID == popupid.SETTINGS_AUDIO) {
                    PlayerProgress.SetMusicAndSfxVolume();
                }
                popupStatus = popupstatus.DISMISS_POPUP;
                break;
            // Unlike every other case, this one steps back one entry on the menu stack instead of
            // dismissing. It decrements the index and unhides `popupContainer` so the popup
            // beneath is shown again through `GOTO_MENU`.
            case popupid.SHOWING_ADVERT:
                popupMenuArrayIndex--;
                popupContainer.hiddenRecursive = false;
                popupStatus = popupstatus.GOTO_MENU;
                break;
            // These ids always set the restart flag, whatever `viewModeAim` holds, unlike the
            // large group above.
            case popupid.TROPHY_WORD_FOUND:			
            case popupid.QUEST_BEATEN:
            case popupid.UNDO:
            case popupid.SHUFFLE:
            case popupid.FREEMOVE:				
            case popupid.SUITCHANGER:				
            case popupid.JOKER:			
            case popupid.EVILJOKER:
            case popupid.NOT_ENOUGH_COINS:
            case popupid.NOT_ENOUGH_TOKENS:
                restartTimerFlag = true;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;
        }
    }

    /// <summary>
    /// Handles button 0 (the main OK/confirm button) on the current popup. gosfx picks
    /// the sound played after the switch: it stays 1 (select) unless a branch sets it to 2 (X
    /// sound). That happens when a branch closes the flow the way an X press would. Popup ids with
    /// no case still play the select sound.
    /// </summary>
    public void processPopupButtonPress0() {
        int gosfx = 1; // 1 = select sound, 2 = X sound             
        // 0 identifies button 0 in `buttonPress`, against 255 for X.
        buttonPress = 0;
        
        switch (popupID) {
            // Takes two presses. The first, while `rewardjigglestatus` is 0, loads the reward
            // amounts and hides the button and text. A later press, once the status is nonzero,
            // dismisses the popup.
            case popupid.GIVE_DAILY_REWARDS:
                if (rewardjigglestatus == 0f) {
                    jigglecount = 0f;
                    // Any nonzero value sends the next press into the dismiss branch below; 0.001
                    // is just a small nonzero starting value.
                    rewardjigglestatus = 0.001f;
                    // Day 1 amounts are loaded first as the default; the checks below overwrite
                    // them only for days 2 to 5.
                    giftboxtokensreward = Supersonic.ConfigHandler.GetInt("day1tokenrewards");
                    giftboxcoinsreward = Supersonic.ConfigHandler.GetInt("day1coinsrewards");

                    // The day number is clamped to 1..5. For example, 0 becomes 1 and keeps the
                    // day 1 rewards, and 9 becomes 5 and loads the day 5 keys.
                    int day = PlayerProgress.GetTodaysDayNum();
                    if (day < 1) {
                        day = 1;
                    }
                    if (day > 5) {
                        day = 5;
                    }

                    if (day == 2) {
                        giftboxtokensreward = Supersonic.ConfigHandler.GetInt("day2tokenrewards");
                        giftboxcoinsreward = Supersonic.ConfigHandler.GetInt("day2coinsrewards");
                    }

                    if (day == 3) {
                        giftboxtokensreward = Supersonic.ConfigHandler.GetInt("day3tokenrewards");
                        giftboxcoinsreward = Supersonic.ConfigHandler.GetInt("day3coinsrewards");
                    }
  
                    if (day == 4) {
                        giftboxtokensreward = Supersonic.ConfigHandler.GetInt("day4tokenrewards");
                        giftboxcoinsreward = Supersonic.ConfigHandler.GetInt("day4coinsrewards");
                    }

                    if (day == 5) {
                        giftboxtokensreward = Supersonic.ConfigHandler.GetInt("day5tokenrewards");
                        giftboxcoinsreward = Supersonic.ConfigHandler.GetInt("day5coinsrewards");
                    }
                    // Button 0 and the first text line are hidden once the rewards are chosen, so
                    // the amounts are fixed before the dismiss branch can run.
                    popupButton[0].hiddenRecursive = true;
                    popuptext1.hiddenRecursive = true;
                }
                else {
                    // Same rule as the X handler: the timer restart is skipped only when
                    // `viewModeAim` is exactly 1.
                    if (Grid.comp.viewModeAim == 1f) {
                        restartTimerFlag = false;
                    } else {
                        restartTimerFlag = true;
                    }
                    popupStatus = popupstatus.DISMISS_POPUP;
                }
                break;

            // Buy pattern shared by the six card popups below. If coins cover the cost, the card's
            // bounce value is started and the stored count is set through its setter with 1. The
            // cost is then spent, `numbought` and `spentoncards` are filled in just before the
            // analytics event, the popup is dismissed and the matching `CONFIRM_*` popup is
            // queued. Otherwise `NOT_ENOUGH_COINS` is pushed above this popup.
            case popupid.EVILJOKER:
                // `>=` lets an exact balance buy: with a cost of 50, a balance of 50 buys and
                // leaves 0.
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1eviljoker()) {
                    Grid.comp.eviljokerbuttoninfobounce = 0.001f;
                    PlayerProgress.Setnumeviljokercards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1eviljoker());                    
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1eviljoker();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTANGRYJOKERCARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    Popup.comp.QueueAPopup(popupid.CONFIRM_EVILJOKER);
                }
                else {
                    // Push order matters: the index is advanced first, then the new slot is
                    // written, so this popup's own entry stays underneath.
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same as the evil joker purchase, plus a face-up card shake of 0.25 before the
            // confirm popup is queued.
            case popupid.JOKER:
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1joker()) {
                    Grid.comp.jokerbuttoninfobounce = 0.001f;
                    PlayerProgress.Setnumjokercards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1joker());
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1joker();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTJOKERCARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    FrontEnd.comp.shakeallfaceuptimer = 0.25f;
                    Popup.comp.QueueAPopup(popupid.CONFIRM_JOKER);
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same purchase pattern, using the changer cost and count, with the same 0.25 shake as
            // the joker.
            case popupid.SUITCHANGER:
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1changer()) {
                    Grid.comp.changerbuttoninfobounce = 0.001f;
                    PlayerProgress.Setnumchangercards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1changer());
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1changer();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSUITCHANGERCARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    FrontEnd.comp.shakeallfaceuptimer = 0.25f;
                    Popup.comp.QueueAPopup(popupid.CONFIRM_SUITCHANGER);
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same purchase pattern; the shake timer here is 1 rather than 0.25.
            case popupid.FREEMOVE:
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1freemove()) {
                    Grid.comp.freecardinfobounce = 0.001f;
                    PlayerProgress.Setnumfreemovecards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1freemove());
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1freemove();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTFREEMOVECARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    FrontEnd.comp.shakeallfaceuptimer = 1f;
                    Popup.comp.QueueAPopup(popupid.CONFIRM_FREEMOVE);
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same purchase pattern without a shake timer.
            case popupid.SHUFFLE:
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1shuffle()) {
                    Grid.comp.shufflebuttoninfobounce = 0.001f;
                    PlayerProgress.Setnumshufflecards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1shuffle());
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1shuffle();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSHUFFLECARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;                    
                    Popup.comp.QueueAPopup(popupid.CONFIRM_SHUFFLE);
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same purchase pattern. The undo bounce starts at 0.01, ten times the 0.001 used by
            // the other cards, and there is no shake.
            case popupid.UNDO:
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostper1undo()) {
                    Grid.comp.undobuttoninfobounce = 0.01f;
                    PlayerProgress.Setnumundocards(1);
                    PlayerProgress.SpendCoins(PlayerProgress.getcostper1undo());                    
                    Example.comp.numbought = 1;
                    Example.comp.spentoncards = PlayerProgress.getcostper1undo();
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTUNDOCARDS);
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    Popup.comp.QueueAPopup(popupid.CONFIRM_UNDO);
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;
          
            // Each promotion case pushes the store menu and logs its own click event.
            // `fromstorebutton` is cleared first so the store is opened as not coming from the
            // store button.
            case popupid.PROMOTE_THE_SALE:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SALE_POPUP_CLICKED);
                popupStatus = popupstatus.GOTO_MENU;
                break;


            case popupid.PROMOTE_SPECIALOFFER1:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SPECIALOFFER1_POPUP_CLICKED);
                popupStatus = popupstatus.GOTO_MENU;
                break;

            case popupid.PROMOTE_SPECIALOFFER2:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SPECIALOFFER2_POPUP_CLICKED);
                popupStatus = popupstatus.GOTO_MENU;
                break;
            
            case popupid.PROMOTE_SPECIALOFFER3:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SPECIALOFFER3_POPUP_CLICKED);
                popupStatus = popupstatus.GOTO_MENU;
                break;

             case popupid.PROMOTE_SPECIALOFFER4:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_SPECIALOFFER4_POPUP_CLICKED);
                popupStatus = popupstatus.GOTO_MENU;
                break;

            case popupid.EVERYTHING_FOUND:
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            // Opens the store from the pause menu with `fromstorebutton` cleared, like the
            // promotions but without an analytics event.
            case popupid.MAIN_GAME_PAUSE:
                fromstorebutton = false;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_MENU;
                popupStatus = popupstatus.GOTO_MENU;
                break;

            // The three menu cases each push a fixed sub-page: the store opens coins, profile
            // opens quests, settings opens help.
            case popupid.STORE_MENU:
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_COINS;
                popupStatus = popupstatus.GOTO_MENU;
                break;

            case popupid.PROFILE_MENU:
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.QUESTS_MENU;
                popupStatus = popupstatus.GOTO_MENU;
                break;

            case popupid.SETTINGS_MENU:
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.SETTINGS_HELP;
                popupStatus = popupstatus.GOTO_MENU;
                break;

            case popupid.TROPHY_WORD_FOUND:
                // Integer division groups trophies in threes: trophy 7 gives set 2, and trophies 0
                // to 2 give set 0.
                whichTrophySet = PlayerProgress.GetLastTrophyFound() / 3;
                // Two pushes leave `SHOW_TROPHY` on top with `PROFILE_TROPHIES` beneath it, so
                // stepping back from the trophy lands on the trophy list.
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.PROFILE_TROPHIES;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.SHOW_TROPHY;
                seeIfSetSpecialBackgroundFlag();
                popupStatus = popupstatus.GOTO_MENU;
                break;
             
            // Each confirm case applies one owned card. It reports the quest events (any hint,
            // then the specific card), logs usage, runs the board action and lowers the stored
            // count by one. The timer is not restarted, unlike the purchase cases.
            case popupid.CONFIRM_UNDO: // called from CONFIRM UNDO popup
                Quests.comp.EventHappened(Quests.questType.USEANYHINT);
                Quests.comp.EventHappened(Quests.questType.USEUNDOCARD);
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDUNDOCARD);
                FrontEnd.comp.UndoLastMove();
                PlayerProgress.Setnumundocards(PlayerProgress.Getnumundocards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            case popupid.CONFIRM_SHUFFLE: // called from CONFIRM SHUFFLE popup
                Quests.comp.EventHappened(Quests.questType.USEANYHINT);
                Quests.comp.EventHappened(Quests.questType.USESHUFFLECARD);
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDSHUFFLECARD);
                FrontEnd.comp.StartShuffleCards();
                PlayerProgress.Setnumshufflecards(PlayerProgress.Getnumshufflecards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            // The free move confirm makes no `FrontEnd` call here; it only reports the events and
            // decrements the count.
            case popupid.CONFIRM_FREEMOVE: // called from CONFIRM FREE MOVE popup
                Quests.comp.EventHappened(Quests.questType.USEANYHINT);
                Quests.comp.EventHappened(Quests.questType.USEFREEMOVECARD);
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDFREEMOVECARD);
                PlayerProgress.Setnumfreemovecards(PlayerProgress.Getnumfreemovecards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            case popupid.CONFIRM_SUITCHANGER: // called from CONFIRM SUIT CHANGER popup
                Quests.comp.EventHappened(Quests.questType.USEANYHINT);
                Quests.comp.EventHappened(Quests.questType.USESUITCHANGERCARD);
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDSUITCHANGERCARD);
                FrontEnd.comp.SuitchangerSetAllFaceUpCardsTonewSuit();
                PlayerProgress.Setnumchangercards(PlayerProgress.Getnumchangercards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;
            
            case popupid.CONFIRM_JOKER: // called from CONFIRM JOKER popup
                Quests.comp.EventHappened(Quests.questType.USEANYHINT);
                Quests.comp.EventHappened(Quests.questType.USEJOKERCARD);
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDJOKERCARD);
                FrontEnd.comp.JokerSetCardToNewVersion();
                PlayerProgress.Setnumjokercards(PlayerProgress.Getnumjokercards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            // The evil joker confirm reports no quest or analytics events. It starts
            // `eviljokercontrol` at a small nonzero value and decrements the count.
            case popupid.CONFIRM_EVILJOKER: // called from CONFIRM EVIL JOKER popup
                FrontEnd.comp.eviljokercontrol = 0.01f;
                PlayerProgress.Setnumeviljokercards(PlayerProgress.Getnumeviljokercards() - 1);
                restartTimerFlag = false;
                popupStatus = popupstatus.DISMISS_POPUP;
                break;

            // Shared cleanup for finishing a section: the top HUD aim is set to 1, sound effects
            // are stopped, music volume is reapplied and `puzzlecompletecontrol` is reset. The
            // branch below then picks between the reward popup and a direct return to the map.
            case popupid.THEMED_SECTION_BEATEN:
                Info.comp.tophudonoffaim = 1f;
                Sfx.instance.StopSFXs();
                Music.instance.SetVolume();
                Grid.comp.puzzlecompletecontrol = 0f;
                // The reward popup is skipped only when `oldpuzzlestate` is at least 2 and the
                // replay reward is 0. In that case the popup is dismissed with the X sound and
                // `backToMapModeFlag` is set. For example, state 1 always shows the reward, while
                // state 2 with a replay reward of 5 also shows it.
                if (oldpuzzlestate >= 2) {
                    if (Titles.comp.getReplayReward() == 0) {
                        restartTimerFlag = true;
                        popupStatus = popupstatus.DISMISS_POPUP;
                        gosfx = 2;
                        backToMapModeFlag = true;
                    }
                    else {
                        popupMenuArrayIndex++;
                        popupMenuArray[popupMenuArrayIndex] = popupid.SHOW_SECTION_REWARD;
                        popupStatus = popupstatus.GOTO_MENU;
                    }
                }
                else {
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.SHOW_SECTION_REWARD;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            // Same cleanup as a beaten section, but it always returns to the map with no reward
            // popup.
            case popupid.THEMED_SECTION_FAILED:
                Info.comp.tophudonoffaim = 1f;
                Sfx.instance.StopSFXs();
                Music.instance.SetVolume();
                Grid.comp.puzzlecompletecontrol = 0f;
                restartTimerFlag = true;
                popupStatus = popupstatus.DISMISS_POPUP;
                gosfx = 2;
                backToMapModeFlag = true;
                break;

            case popupid.FIVE_MORE_CARDS:
                // Buying five more cards rebuilds the deck from the discard pile. The top discard
                // card stays, cards that were on the initial board stay in the pile, and every
                // other discarded card goes back into the deck.
                if (PlayerProgress.GetCoins() >= PlayerProgress.getcostforfivemore()) {
                    PlayerProgress.SpendCoins(PlayerProgress.getcostforfivemore());                    
                    // Finds the top discard card: the card whose place equals the pile size. If
                    // several match, the last index wins.
                    int ind1 = -1;
                    for (int i1 = 0; i1 < 104; i1++) {
                        if (FrontEnd.comp.cardplaceindiscardpile[i1] == FrontEnd.comp.numcardsindiscardpile) {
                            ind1 = i1;
                        }
                    }
                    // New deck slots are filled from the end of `cardposindeck` downward. The slot
                    // is 103 minus the running count, so with 3 cards already in the deck the
                    // first returned card goes to slot 100 and the next to 99.
                    int ind3 = FrontEnd.comp.numcardsindeck;
                    // Discard places are walked in ascending order, 0 to 103, so lower places
                    // reach the deck first and sit at higher slots.
                    for (int i1 = 0; i1 < 104; i1++) {
                        int ind2 = -1;
                        for (int i2 = 0; i2 < 104; i2++) {
                            if (FrontEnd.comp.cardplaceindiscardpile[i2] == i1) {
                                bool fromdeck = true;
                                // A card counts as having come from the deck unless it appears in
                                // the first `numcardsoninitialboard` entries of `cardposindeck`;
                                // initial board cards are never moved back into the deck.
                                for (int i3 = 0; i3 < FrontEnd.comp.numcardsoninitialboard; i3++) {
                                    if (FrontEnd.comp.cardposindeck[i3] == i2) {
                                        fromdeck = false;
                                    }
                                }
                                if (fromdeck == true) {
                                    ind2 = i2;
                                }
                            }
                        }
                        // The top card found above is excluded so it remains as the single discard
                        // card. A place with no eligible card leaves `ind2` at -1 and moves
                        // nothing.
                        if (ind2 != -1 && ind2 != ind1) {
                            FrontEnd.comp.cardposindeck[103 - ind3] = ind2;
                            ind3++;
                            // -1 marks the card as no longer in the discard pile, which the next
                            // two loops depend on to skip it.
                            FrontEnd.comp.cardplaceindiscardpile[ind2] = -1;
                            FrontEnd.comp.numcardsindeck++;
                        }
                    }
                    // Cards still in the pile (initial board cards and the top card) get depth 52
                    // here; the top card is lifted to 51 below.
                    for (int i1 = 0; i1 < 104; i1++) {
                        if (FrontEnd.comp.cardplaceindiscardpile[i1] != -1) {                                                    
                            Vector3 lcs = FrontEnd.comp.cardsprites[i1].transform.localPosition;                            
                            lcs.z = 52f;
                            FrontEnd.comp.cardsprites[i1].transform.localPosition = lcs;
                        }
                    }
                    // Every remaining pile card's place is collapsed to 0, leaving the top card as
                    // the only one with a positive place.
                    for (int i1 = 0; i1 < 104; i1++) {
                        if (FrontEnd.comp.cardplaceindiscardpile[i1] != -1) {
                            FrontEnd.comp.cardplaceindiscardpile[i1] = 0;
                        }
                    }
                    // The top card becomes place 1 of a one-card pile, and its z of 51 sets it one
                    // unit apart in depth from the others at 52.
                    FrontEnd.comp.cardplaceindiscardpile[ind1] = 1;
                    FrontEnd.comp.numcardsindiscardpile = 1;
                    Vector3 lcs1 = FrontEnd.comp.cardsprites[ind1].transform.localPosition;
                    lcs1.z = 51f;
                    FrontEnd.comp.cardsprites[ind1].transform.localPosition = lcs1;
                    FrontEnd.comp.numcardsvisibleindeck = 5;
                    FrontEnd.comp.queuepos = 1;
                    // All 104 entries of the undo and packed-stats queues are cleared to -1 and
                    // `queuepos` is reset, so no earlier move can be undone across the rebuild.
                    for (int i = 0; i < 104; i++) {
                        FrontEnd.comp.UndoQueue[i] = -1;
                        FrontEnd.comp.PackedStats1Queue[i] = -1;
                        FrontEnd.comp.PackedStats2Queue[i] = -1;
                        FrontEnd.comp.PackedStats3Queue[i] = -1;
                        FrontEnd.comp.PackedStats4Queue[i] = -1;
                        FrontEnd.comp.PackedStats5Queue[i] = -1;
                        FrontEnd.comp.PointsScoreQueue[i] = -1;
                    }
                    // Clears the five-more flag and any tile highlight so no selection carries
                    // over into the rebuilt deck.
                    Grid.comp.showingfivemore = false;                
                    
                    Grid.comp.tile1highlighted = -1;
                    Grid.comp.tile1highlightedbesti = -1;
                    
                    // Called after `numcardsindeck` has been raised by the loop above, so the
                    // shown count includes the returned cards.
                    FrontEnd.comp.SetNumCardsLeftText();
                    // Each deck card, read from the end of `cardposindeck` exactly as it was
                    // filled, is activated, snapped to deck position `i`, shown face down, and has
                    // `cardboardupordown` set to 0.
                    for (int i = 0; i < FrontEnd.comp.numcardsindeck; i++) {
                        int ci = FrontEnd.comp.cardposindeck[103 - i];
                        FrontEnd.comp.cardsprites[ci].gameObject.SetActive(true);
                        FrontEnd.comp.ForceCardToDeckEndPosition(ci, i);
                        FrontEnd.comp.ShowCardsBack(ci);
                        FrontEnd.comp.cardboardupordown[ci] = 0;
                    }                    
                    // All 104 sprites are then made active, including cards not in the deck.
                    for (int i = 0; i < 104; i++) {
                        FrontEnd.comp.cardsprites[i].gameObject.SetActive(true);
                    }

                    // Same closing cleanup as a finished section, with the timer restart and X
                    // sound, but without `backToMapModeFlag`.
                    Info.comp.tophudonoffaim = 1f;
                    Sfx.instance.StopSFXs();
                    Music.instance.SetVolume();
                    Grid.comp.puzzlecompletecontrol = 0f;
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    gosfx = 2;
                }
                else {
                    // Clears the five-more flag before sending the player to the not-enough-coins
                    // popup.
                    Grid.comp.showingfivemore = false;             
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;

            case popupid.QUEST_BEATEN:
                // The default is to dismiss and restart the timer. When `gBeatenGroup` is true
                // both are overwritten: the timer stays stopped and the quest reward popup is
                // pushed instead.
                restartTimerFlag = true;
                popupStatus = popupstatus.DISMISS_POPUP;
                if (gBeatenGroup == true) {
                    restartTimerFlag = false;
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.SHOW_QUEST_REWARD;                    
                    popupStatus = popupstatus.GOTO_MENU;                    
                }
                break;

            case popupid.ACHIEVEMENT_STREAK:
            case popupid.ACHIEVEMENT_BIGSCORE:
            case popupid.ACHIEVEMENT_CARDSREMAINING:
            case popupid.ACHIEVEMENT_X_SECTIONS_FOUND:
                
                // Sets `disableBackButton` before pushing the achievements page; this is the only
                // case in this file that sets it.
                disableBackButton = true;
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.PROFILE_ACHIEVEMENTS;
                popupStatus = popupstatus.GOTO_MENU;
                break;

            // Store purchases are handed to the purchasing methods with the OK button type, and
            // this switch sets no status for them. The select sound still plays after the switch.
            case popupid.STORE_COINS:
                purchasingCoins(popupbuttontype.OK);                
                break;

            case popupid.STORE_TOKENS:
                purchasingTokens(popupbuttontype.OK);
                break;

            case popupid.STORE_BUNDLES:
                purchasingBundles(popupbuttontype.OK);                
                break;

            case popupid.NOT_ENOUGH_COINS:
                // Free coins are given only once. When the flag is 0, it is set and the gift is
                // added, so 40 coins with a gift of 100 become 140, and the popup closes. After
                // that, the button goes to the coin store and logs the click.
                if (PlayerProgress.Getgivenfreecoinsflag() == 0) {
                    PlayerProgress.Setgivenfreecoinsflag();
                    PlayerProgress.SetCoins(PlayerProgress.GetCoins() + PlayerProgress.getGiftCoins());
                    restartTimerFlag = true;
                    popupStatus = popupstatus.DISMISS_POPUP;
                    gosfx = 2;
                }
                else {
                    Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_GET_MORE_COINS_OK_CLICKED);
                    popupMenuArrayIndex++;
                    popupMenuArray[popupMenuArrayIndex] = popupid.STORE_COINS;
                    popupStatus = popupstatus.GOTO_MENU;
                }
                break;
            
            case popupid.NOT_ENOUGH_TOKENS:
                Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_GET_MORE_TOKENS_OK_CLICKED);
                popupMenuArrayIndex++;
                popupMenuArray[popupMenuArrayIndex] = popupid.STORE_TOKENS;
                popupStatus = popupstatus.GOTO_MENU;
                break;
                
            case popupid.SHOW_SECTION_REWARD:
                // Clears the solved grid status, returns to the map with the X sound and switches
                // off the map sprites, all in the same press.
                PlayerProgress.SetSolvedGridStatus(false);
                restartTimerFlag = true;
                popupStatus = popupstatus.DISMISS_POPUP;
                gosfx = 2;
                backToMapModeFlag = true;
                Grid.comp.SwitchOffMapSprites();                                                                                 
                break;
                
            case popupid.SHOW_QUEST_REWARD:                
                restartTimerFlag = true;
                popupStatus = popupstatus.DISMISS_POPUP;
                gosfx = 2;                                
                break;
        }
        // The sound is chosen after the switch so it follows the branch's `gosfx` setting. Only
        // the values 1 and 2 are used, so exactly one sound plays per call.
        if (gosfx == 1) {
            Sfx.instance.Play("select");
        }
        if (gosfx == 2) {
            Sfx.instance.Play("xbutton");
        }     
	}
}
