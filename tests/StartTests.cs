// The start program's jobs: the logo, the menu, a new game, pausing.
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoHandsOverToTheMainMenu()
	{
		Session session = Play.Start(0);
		Assert.NotNull(GameObject.Find("FireLogo"));
		Assert.True(session.RunUntil(() => UIManager.GetInstance() != null && UIManager.GetInstance().CurrentView == VIEW_ID.VIEW_ID_MAIN_MENU, 20));
		Assert.Null(GameObject.Find("FireLogo"));
		Assert.Contains("MainMenu/CornsLabel: \"2000\"", Play.Look(session));
	}

	[Fact]
	public void NewGameBuildsAFullBoardInTimeMode()
	{
		Session session = Play.NewGame();
		Assert.Equal(VIEW_ID.VIEW_ID_GAME, UIManager.GetInstance().CurrentView);
		Assert.True(StageManager.GetInstance().IsTimePlayMode());
		Assert.Equal(1, StageManager.GetInstance().CurrentStage);
		Assert.Equal(120, GameEngine.GetInstance().timeLimit);
		string board = session.Execute("board");
		Assert.DoesNotContain("-", board.Substring(board.IndexOf('\n')));
		Assert.Contains("Break all the glasses in given time!", Play.Look(session));
		GameClock.GetInstance().UpdateTime(55000, 120);
		Assert.Contains("TimeLeft/Time-Label: \"1:05\"", Play.Look(session));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseThenBackReturnsToTheMainMenu()
	{
		Session session = Play.NewGame();
		Play.Click(session, "PauseButton");
		Wait.Dialog(session, "PauseDialog");
		Assert.True(GameEngine.GetInstance().IsGamePause());
		Play.Click(session, "PauseBackButton1");
		Assert.Equal(VIEW_ID.VIEW_ID_MAIN_MENU, UIManager.GetInstance().CurrentView);
		Assert.False(GameEngine.GetInstance().GameTimePlaying());
		Assert.Null(Session.CubeAt(0, 0));
	}

	[Fact]
	public void BackKeyPausesTheGameAndQuitsFromTheMenu()
	{
		Session session = Play.NewGame();
		session.Execute("back");
		Wait.Dialog(session, "PauseDialog");
		Assert.True(GameEngine.GetInstance().IsGamePause());

		Play.Click(session, "PauseBackButton1");
		Assert.False(Application.isQuitting);
		session.Execute("back");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void SuspendDuringPlayOpensThePauseDialog()
	{
		Session session = Play.NewGame();
		session.Execute("suspend");
		Wait.Dialog(session, "PauseDialog");
		Assert.True(GameEngine.GetInstance().IsGamePause());
		session.Execute("resume");
		Assert.True(GameEngine.GetInstance().IsGamePause());
	}
}
