// The dialogs that end or extend a stage, buying coins, and the parts reached from them.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DialogTests
{
	[Fact]
	public void TimeUpOffersMoreTimeThenFailsTheStage()
	{
		Session session = Play.NewGame();
		UserManager user = UserManager.GetInstance();
		// A limit of 1 lets the stage run out of time quickly, so the TimeUpDialog comes up
		// without playing a full stage.
		GameEngine.GetInstance().timeLimit = 1;
		Wait.Dialog(session, "TimeUpDialog");
		Assert.False(GameEngine.GetInstance().GameTimePlaying());
		int coins = user.Corns;

		// Accepting the extra time charges TIMEPLUS_COST_CORNS, restarts the clock and sets the
		// limit to 20.
		Play.Click(session, "TimeUpDialogOK");
		Assert.Equal(coins - user.TIMEPLUS_COST_CORNS, user.Corns);
		Assert.True(GameEngine.GetInstance().GameTimePlaying());
		Assert.Equal(20, GameEngine.GetInstance().timeLimit);

		// This time the extra time is declined, which leads to the failed-stage dialog. Replaying
		// from there must bring the board back to play.
		GameEngine.GetInstance().timeLimit = 1;
		Wait.Dialog(session, "TimeUpDialog");
		Play.Click(session, "TimeUpDialogBack");
		Wait.Dialog(session, "StageFailedDialog");
		Play.Click(session, "GameOverReplayButton");
		Assert.True(session.RunUntil(Play.Settled, 20));
		Assert.True(GameEngine.GetInstance().GameTimePlaying());
	}

	[Fact]
	public void BackFromTheFailedStageLeavesNoBoardBehind()
	{
		Session session = Play.NewGame();
		GameEngine.GetInstance().timeLimit = 1;
		Wait.Dialog(session, "TimeUpDialog");
		Play.Click(session, "TimeUpDialogBack");
		Wait.Dialog(session, "StageFailedDialog");
		Play.Click(session, "GameOverBackButton");
		Assert.Equal(VIEW_ID.VIEW_ID_MAIN_MENU, UIManager.GetInstance().CurrentView);
		// The check waits until the dialog has gone. After that no cube may stand at (0, 0),
		// because the board was taken down along with the game view.
		Assert.True(session.RunUntil(() => !MessageWindow.GetInstance().DialogOn, 5));
		Assert.Null(Session.CubeAt(0, 0));

		// A new game must then hold exactly 64 cubes on the panel, the 8 by 8 board. A count above
		// that means cubes of the failed stage were left beside the new ones.
		Play.Click(session, "NewGameButton");
		Play.Click(session, "OKButton");
		Assert.True(session.RunUntil(Play.Settled, 20));
		Transform panel = GameEngine.GetInstance().GamePanel.transform;
		int cubes = 0;
		for (int i = 0; i < panel.childCount; i++) if (panel.GetChild(i).GetComponent<GameCube>() != null) cubes++;
		Assert.Equal(64, cubes);
	}

	[Fact]
	public void FailedStageReplayClosesTheDialogOrGoesBackWhenShort()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		// Gilding every cell wins stage 1, so the failures below happen on stage 2 rather than on
		// the first stage.
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++) StageManager.GetInstance().SetBackgroundGold(x, y);
		Wait.Dialog(session, "StagePassDialog");
		Play.Click(session, "StageDialogNext");
		UserManager user = UserManager.GetInstance();

		FailStage(session);
		// With enough coins the replay charges CONTINUE_COST_CORNS and closes the dialog. Play
		// then goes on normally: a matching swipe still turns its cells gold.
		int coins = user.Corns;
		Play.Click(session, "GameOverReplayButton");
		Assert.Equal(coins - user.CONTINUE_COST_CORNS, user.Corns);
		Assert.True(session.RunUntil(() => !MessageWindow.GetInstance().DialogOn, 5));
		Wait.Calm(session);
		(int row, int col, string direction, List<(int, int)> line) = Play.FindSwipe(true);
		session.Execute("swipe " + row + " " + col + " " + direction);
		Wait.Calm(session);
		Assert.All(line, c => Assert.True(StageManager.GetInstance().BackgroundBlockGold(c.Item1, c.Item2)));

		FailStage(session);
		// In this test, 100 coins are too few for the replay. The click charges nothing, returns
		// to the main menu with "Not enough coins!" and leaves no board behind.
		user.Corns = 100;
		Play.Click(session, "GameOverReplayButton");
		Assert.Equal(100, user.Corns);
		Assert.Equal(VIEW_ID.VIEW_ID_MAIN_MENU, UIManager.GetInstance().CurrentView);
		Assert.Contains("Not enough coins!", Play.Look(session));
		Assert.Null(Session.CubeAt(4, 4));
	}

	[Fact]
	public void FailedStageShowsAnAdUnlessAdsAreRemoved()
	{
		Session session = Play.NewGame();
		// Play.Logged gathers what the action logs, and the ad shows up there as an "[ads]" line.
		// Once the AdDisabled pref is 1, no such line may appear.
		Assert.Contains("[ads] Chartboost shows the interstitial at default", Play.Logged(() => FailStage(session)));
		Play.Click(session, "GameOverReplayButton");
		PlayerPrefs.SetInt("AdDisabled", 1);
		Assert.DoesNotContain("[ads]", Play.Logged(() => FailStage(session)));
	}

	/// <summary>
	/// Waits for the board to settle, then shortens the time limit and declines the extra time. It
	/// returns with the StageFailedDialog open, so the caller clicks one of its buttons next.
	/// </summary>
	private static void FailStage(Session session)
	{
		Assert.True(session.RunUntil(Play.Settled, 20));
		GameEngine.GetInstance().timeLimit = 1;
		Wait.Dialog(session, "TimeUpDialog");
		Play.Click(session, "TimeUpDialogBack");
		Wait.Dialog(session, "StageFailedDialog");
	}

	[Fact]
	public void BuyingCoinsIsRefusedUnlessTheStoreAnswersPaid()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		int coins = UserManager.GetInstance().Corns;
		Play.Click(session, "AddCoinsButton");
		Wait.Dialog(session, "PurchaseWindow");
		Play.Click(session, "Buy2000Corns");
		// By default the store's answer is a refusal, so the purchase fails and the coin count
		// stays the same.
		Assert.Contains("Purchase failed!", Play.Look(session));
		Assert.Equal(coins, UserManager.GetInstance().Corns);

		// The store is told to answer RESULT_OK, which pays the 5000 coins. The finally block
		// restores REFUSED, so later tests again see the default refusal even if an assert here
		// fails.
		AndroidPurchases.AnswerForTests("RESULT_OK");
		try
		{
			Play.Click(session, "NOButton");
			Play.Click(session, "AddCoinsButton");
			Wait.Dialog(session, "PurchaseWindow");
			Play.Click(session, "Buy5000Corns");
			Assert.Contains("Purchase succeed. Have fun!!", Play.Look(session));
			Assert.Equal(coins + 5000, UserManager.GetInstance().Corns);
		}
		finally
		{
			AndroidPurchases.AnswerForTests(AndroidPurchases.REFUSED);
		}
	}

	[Fact]
	public void NewScoreInputStoresTheName()
	{
		Session session = Play.NewGame();
		GameView.GetInstance().NewScoreInputComplete("ACE");
		Assert.Equal("ACE", UserManager.GetInstance().GetUserName());
		Transform panel = GameView.GetInstance().transform.FindChild("NewScore-Panel");
		// After the name is stored, the NewScore panel slides out until its x reaches -768, and no
		// error may be logged on the way.
		Assert.True(session.RunUntil(() => panel.localPosition.x == -768f, 5));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReportScoreSignsInThenReports()
	{
		Play.Start(1);
		GameCenterConnection.GetInstance().ReportScore("stages", 42);
		// The first report signs the user in before sending. The second report replaces the first,
		// since only the last score for each board is kept.
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(42, Social.Active.scores["stages"]);
		GameCenterConnection.GetInstance().ReportScore("stages", 43);
		Assert.Equal(43, Social.Active.scores["stages"]);
	}
}
