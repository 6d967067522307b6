using System.IO;
using Supersonic;
using UnityEngine;
using Xunit;

/// <summary>
/// The popup state machine as the game runs it: the host builds the scenes, runs the frames and
/// taps the controls; each test starts at the main menu of a fresh save.
/// </summary>
[Collection("game")]
public class PopupTests
{
	public PopupTests()
	{
		IAPManager.testPaid = false;
		GameHost.Start("English", Path.Combine(Path.GetTempPath(), "popup-" + System.Guid.NewGuid()));
		GameHost.Run(2f);
	}

	static void Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			GameHost.Execute(line, output);
		Assert.Equal(string.Empty, output.ToString());
	}

	[Fact]
	public void QueuedPopupOpensAndCloses()
	{
		Popup.comp.QueueAPopup(Popup.popupid.NOT_ENOUGH_TOKENS);
		Do("wait 1");
		Assert.True(Popup.comp.doingPopup);
		Assert.Equal(Popup.popupid.NONE, Popup.popupQueue[0]);
		Assert.Equal(TextHandler.GetString("notenoughtokensMess"), Popup.comp.popupTitle.text);
		Assert.NotNull(NuiRoot.Find("popupbutton"));

		Do("tap popupxbutton", "wait 0.2");
		Assert.False(Popup.comp.doingPopup);
		Assert.True(Popup.comp.popupContainer.hidden);
	}

	[Fact]
	public void MenuAndItsBackButton()
	{
		Popup.comp.QueueAPopup(Popup.popupid.STORE_MENU);
		Do("wait 1", "tap tokensButton", "wait 0.2");
		Assert.Equal(Popup.popupid.STORE_TOKENS, Popup.comp.popupID);
		Assert.False(Popup.comp.backButton.hidden);

		Do("tap popupbackbutton", "wait 0.2");
		Assert.Equal(Popup.popupid.STORE_MENU, Popup.comp.popupID);
		Assert.True(Popup.comp.backButton.hidden);

		// With no menu to go back to, the back key closes the popup.
		Do("key escape", "wait 0.2");
		Assert.False(Popup.comp.doingPopup);
	}

	[Fact]
	public void BuyWithTooFewCoinsLeadsToNotEnoughCoins()
	{
		PlayerProgress.SetCoins(0);
		Popup.comp.QueueAPopup(Popup.popupid.JOKER);
		Do("wait 1", "tap buycardsbutton1", "wait 0.2");
		Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
		Assert.Equal(0, PlayerProgress.Getnumjokercards());
		Assert.Equal(0, PlayerProgress.GetCoins());
	}

	[Fact]
	public void UnpaidPurchaseEndsFailedOrCancelled()
	{
		int coins = PlayerProgress.GetCoins();
		Popup.comp.QueueAPopup(Popup.popupid.STORE_COINS);
		Do("wait 1", "tap storeboxButton0", "wait 0.3");
		Assert.Contains(Popup.comp.popupID, new[] { Popup.popupid.PURCHASE_FAIL, Popup.popupid.PURCHASE_CANCELLED });
		Assert.Equal(coins, PlayerProgress.GetCoins());
		Assert.False(Popup.comp.xButton.hidden);
	}

	[Fact]
	public void PaidPurchaseCreditsThePack()
	{
		IAPManager.testPaid = true;
		int coins = PlayerProgress.GetCoins();
		int pack = Exchange.comp.GetCoinsForItemNumber(Exchange.comp.HowManyCoinsItems() - 1);
		Popup.comp.QueueAPopup(Popup.popupid.STORE_COINS);
		Do("wait 1", "tap storeboxButton0", "wait 0.3");
		IAPManager.testPaid = false;
		Assert.Equal(Popup.popupid.PURCHASE_COINS_SUCCESS, Popup.comp.popupID);
		Assert.Equal(coins + pack, PlayerProgress.GetCoins());
		Assert.Equal(pack, PlayerProgress.TotalCoinsPurchased);
	}

	[Fact]
	public void DailyGiftPaysTheDaysAmounts()
	{
		PlayerProgress.SetTodaysDayNum(3);
		int coins = PlayerProgress.GetCoins();
		int tokens = PlayerProgress.GetTokens();
		Popup.comp.QueueAPopup(Popup.popupid.GIVE_DAILY_REWARDS);
		Do("wait 1", "tap popupbutton", "wait 2");
		Assert.Equal(coins + ConfigHandler.GetInt("day3coinsrewards"), PlayerProgress.GetCoins());
		Assert.Equal(tokens + ConfigHandler.GetInt("day3tokenrewards"), PlayerProgress.GetTokens());

		Do("tap popupbutton", "wait 0.2");
		Assert.False(Popup.comp.doingPopup);
		Assert.Equal(coins + ConfigHandler.GetInt("day3coinsrewards"), PlayerProgress.GetCoins());
	}
}
