using Xunit;

/// <summary>
/// Branches the popup jobs rest on, driven through the host from a fresh save.
/// </summary>
[Collection("game")]
public class PopupTests
{
	/// <summary>
	/// A power-up bought with too few coins opens NOT_ENOUGH_COINS: No closes it with nothing bought,
	/// OK gives the gift coins the first time and leads to the coins store after that.
	/// </summary>
	[Fact]
	public void PowerUpBuyWithTooFewCoins()
	{
		GameRun.Start();
		PlayerProgress.Setjokercardavailable();
		PlayerProgress.SetCoins(0);
		PopupJobsTests.Puzzle();
		PopupJobsTests.Play("tap jokerbutton", "wait 1", "tap buycardsbutton1", "wait 0.5");
		Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
		PopupJobsTests.Play("tap popupbutton#2", "wait 0.5");
		Assert.False(Popup.comp.doingPopup);
		Assert.Equal(0, PlayerProgress.Getnumjokercards());

		PopupJobsTests.Play("tap jokerbutton", "wait 1", "tap buycardsbutton3", "wait 0.5", "tap popupbutton#1", "wait 0.5");
		Assert.False(Popup.comp.doingPopup);
		Assert.Equal(PlayerProgress.getGiftCoins(), PlayerProgress.GetCoins());

		PopupJobsTests.Play("tap jokerbutton", "wait 1", "tap buycardsbutton3", "wait 0.5", "tap popupbutton#1", "wait 0.5");
		Assert.Equal(Popup.popupid.STORE_COINS, Popup.comp.popupID);
		Assert.Equal(PlayerProgress.getGiftCoins(), PlayerProgress.GetCoins());
		Assert.Equal(0, PlayerProgress.Getnumjokercards());
	}

	/// <summary>Skipping a quest with too few coins opens NOT_ENOUGH_COINS and beats nothing.</summary>
	[Fact]
	public void QuestSkipWithTooFewCoins()
	{
		GameRun.Start();
		PlayerProgress.UpdateStatusOfThisPuzzle(0, 15, 2);
		PlayerProgress.UpdateStatusOfThisPuzzle(1, 15, 2);
		PlayerProgress.SetCoins(PlayerProgress.getCostPerQuest() - 1);
		PopupJobsTests.Puzzle();
		PopupJobsTests.Play("tap pauseButton", "wait 0.5", "tap popupbutton#2", "wait 0.5", "tap popupbutton#1", "wait 0.5",
			"tap quest2background", "wait 0.2", "tap page1button", "wait 0.5");
		Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
		Assert.Equal(0, PlayerProgress.GetNumberOfQuestsBeaten());
		Assert.Equal(PlayerProgress.getCostPerQuest() - 1, PlayerProgress.GetCoins());
	}
}
