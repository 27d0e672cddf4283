// The start program's jobs: the logo, the menu, a new game, pausing, the scene's effects.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoHandsOverToTheMainMenu()
	{
		// Play.Start only waits for the main menu when the level is 1, so with 0 the logo is still
		// there when the test looks.
		Session session = Play.Start(0);
		Assert.NotNull(GameObject.Find("FireLogo"));
		// The null check matters because the logo runs before the UIManager exists, so GetInstance
		// can return null in the early frames.
		Assert.True(session.RunUntil(() => UIManager.GetInstance() != null && UIManager.GetInstance().CurrentView == VIEW_ID.VIEW_ID_MAIN_MENU, 20));
		Assert.Null(GameObject.Find("FireLogo"));
		// 2000 is the default coin count, since the run starts with an empty data folder.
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
		// The board text after its first line must hold no dash, so every cell of the board has a
		// cube.
		Assert.DoesNotContain("-", board.Substring(board.IndexOf('\n')));
		Assert.Contains("Break all the glasses in given time!", Play.Look(session));
		// 55000 read as 55 seconds used of a 120-second limit leaves 65 seconds, which the label
		// shows as 1:05.
		GameClock.GetInstance().UpdateTime(55000, 120);
		Assert.Contains("TimeLeft/Time-Label: \"1:05\"", Play.Look(session));
		// Each later planet adds 30 to the time limit: the first stage of the second planet gets
		// 150 and that of the third gets 180.
		UserManager.GetInstance().Stage = StagePanel.STAGE_NUM_PER_PLANET + 1;
		Assert.Equal(150, StageManager.GetInstance().StageTimeLimit());
		UserManager.GetInstance().Stage = StagePanel.STAGE_NUM_PER_PLANET * 2 + 1;
		Assert.Equal(180, StageManager.GetInstance().StageTimeLimit());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseThenBackReturnsToTheMainMenu()
	{
		Session session = Play.NewGame();
		Play.Click(session, "PauseButton");
		Wait.Dialog(session, "PauseDialog");
		Assert.True(GameEngine.GetInstance().IsGamePause());
		// The back button in the pause dialog ends the game at once: the menu view returns, the
		// game timer stops and the board's cubes are gone.
		Play.Click(session, "PauseBackButton1");
		Assert.Equal(VIEW_ID.VIEW_ID_MAIN_MENU, UIManager.GetInstance().CurrentView);
		Assert.False(GameEngine.GetInstance().GameTimePlaying());
		Assert.Null(Session.CubeAt(0, 0));
	}

	[Fact]
	public void BackKeyPausesTheGameAndQuitsFromTheMenu()
	{
		Session session = Play.NewGame();
		// During play the back command pauses the game rather than leaving it.
		session.Execute("back");
		Wait.Dialog(session, "PauseDialog");
		Assert.True(GameEngine.GetInstance().IsGamePause());

		Play.Click(session, "PauseBackButton1");
		// Held for two frames on another view, the key goes back to the menu once.
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_ABOUT);
		Input.SetKey(KeyCode.Escape, true);
		session.Frame();
		session.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Assert.Equal(VIEW_ID.VIEW_ID_MAIN_MENU, UIManager.GetInstance().CurrentView);
		// The held key must not also quit; only a fresh back on the main menu sets isQuitting.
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
		// Resuming the app leaves the game paused, so the player still has to close the dialog.
		session.Execute("resume");
		Assert.True(GameEngine.GetInstance().IsGamePause());
	}

	[Fact]
	public void SceneFliesBulletsAndShowsTheWaitingWindow()
	{
		Session session = Play.Start(1);
		AttackEffect.GetInstance().InvokeAttackingEffect(0, 2, 1, 50);
		AttackEffect.GetInstance().InvokeBeAttackingEffect(1, 0, 2, 30);
		AttackEffect.GetInstance().InvokeAttackingEffect(0, 1, 4, 10);
		Assert.Equal(2, Engine.SceneObjects().Count(go => go.GetComponent<BuletScript>() != null));
		Assert.True(session.RunUntil(() => GameObject.Find("WaterAttackEffect(Clone)") != null, 5));
		// The fire effect ends on the right of the origin and the water effect on the left.
		Assert.True(GameObject.Find("FireAttackEffect(Clone)").transform.position.x > 0);
		Assert.True(GameObject.Find("WaterAttackEffect(Clone)").transform.position.x < 0);
		Assert.Null(GameObject.Find("AttackEffectFire(Clone)"));

		WaitingWindow window = WaitingWindow.GetInstance();
		window.DisplayWaitingWindow("Connecting...", WaitingWindow.WAITING_REQUEST_PRODUCT, 60);
		// The second call replaces the first window, and its limit of 1 lets it close by itself
		// within the RunUntil below.
		window.DisplayWaitingWindow("Buying...", WaitingWindow.WAITING_BUY_PRODUCT, 1);
		session.Frame();
		Assert.Contains("WaitingWindow-Dialog(Clone)/WaitingLabel: \"Buying...\"", Play.Look(session));
		Assert.DoesNotContain("Connecting...", Play.Look(session));
		Assert.True(session.RunUntil(() => !window.IsWaitingBuy(), 5));
		Assert.Null(GameObject.Find("WaitingWindow-Dialog(Clone)"));
		// HideWaitingWindow closes a buy window well before its limit of 60 and clears
		// IsWaitingBuy.
		window.DisplayWaitingWindow("Buying...", WaitingWindow.WAITING_BUY_PRODUCT, 60);
		window.HideWaitingWindow();
		Assert.False(window.IsWaitingBuy());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HomeAdShowsOnTheMenuUntilItsCount()
	{
		Session session = Play.Start(1);
		Assert.Contains("HomeAD(Clone) [homeAd]", Play.Look(session));
		// The store link only logs, so the click is checked through the captured output, and the
		// ad closes with it.
		string log = Play.Logged(() => Play.Click(session, "HomeADButton"));
		Assert.Contains("OpenURL http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=741834984&mt=8", log);
		Assert.DoesNotContain("HomeAD(Clone)", Play.Look(session));

		// On the second and third showings of the menu the ad comes back and is closed each time;
		// on the fourth it stays away.
		for (int shown = 2; shown <= 3; shown++)
		{
			UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
			Assert.Contains("HomeAD(Clone)", Play.Look(session));
			Play.Click(session, "ADCloseButton");
			Assert.DoesNotContain("HomeAD(Clone)", Play.Look(session));
		}
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
		Assert.DoesNotContain("HomeAD(Clone)", Play.Look(session));
	}
}
