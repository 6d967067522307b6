using Xunit;

/// <summary>
/// The HUD's token timer through the host (the lessons, score texts and streak are driven in
/// PlayJobsTests).
/// </summary>
[Collection("game")]
public class InfoTutorialsTests
{
	[Fact]
	public void ATokenComesBackOnTheHudWhenTheTimerRunsOut()
	{
		Example.gameStatus = Example.newGameStatus = Example.backStatus = Example.START_MENU;
		GameRun.Start();
		for (int i = 0; i < Tutorials.lessonStatus.Length; i++) Tutorials.lessonStatus[i] = 1;
		GameRun.Play("tap mainmenubutton", "wait 5");
		Assert.Contains("tokensText at (-440,394) text \"1\"", GameRun.Screen());
		Assert.Contains("tokentimeText at (-440,370) text \"19:54\"", GameRun.Screen());

		GameRun.Play("wait 1194");
		Assert.Contains("tokensText at (-440,394) text \"2\"", GameRun.Screen());
		Assert.Contains("tokentimeText at (-440,370) text \"20:00\"", GameRun.Screen());
	}
}
