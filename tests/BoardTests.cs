// Play on the board: swipes, the paid helpers, winning a stage, the game's smaller parts.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests
{
	[Fact]
	public void SwipeThatMatchesBreaksAndTurnsCellsGold()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		int gold = Play.GoldCells();
		(int row, int col, string direction, List<(int, int)> line) = Play.FindSwipe(true);
		session.Execute("swipe " + row + " " + col + " " + direction);
		Wait.Calm(session);
		Assert.All(line, c => Assert.True(StageManager.GetInstance().BackgroundBlockGold(c.Item1, c.Item2)));
		Assert.True(Play.GoldCells() > gold);
		Assert.True(ComboManager.GetInstance().GetCombo() > 0);

		// A later request with a longer delay, after the jewel's effect has fired, fires nothing again.
		GameCube cube = Session.CubeAt(7, 7).GetComponent<GameCube>();
		cube.DestroyMe(0);
		session.Frame();
		session.Frame();
		cube.DestroyMe(5);
		Wait.Calm(session);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SwipeThatMatchesNothingSwapsBack()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		int[,] before = Play.Types();
		int gold = Play.GoldCells();
		(int row, int col, string direction, _) = Play.FindSwipe(false);
		session.Execute("swipe " + row + " " + col + " " + direction);
		Wait.Calm(session);
		Assert.Equal(before, Play.Types());
		Assert.Equal(gold, Play.GoldCells());
		Assert.Equal(0, ComboManager.GetInstance().GetCombo());
	}

	[Fact]
	public void HelpersSpendCoinsAndRefuseWhenShort()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		UserManager user = UserManager.GetInstance();
		int coins = user.Corns;

		Play.Click(session, "HintButton");
		Assert.Equal(coins -= user.HINT_COST_CORNS, user.Corns);
		Assert.NotNull(GameObject.Find("GameHint"));

		Play.Click(session, "RefreshButton");
		Assert.Equal(coins -= user.REFRESH_COST_CORNS, user.Corns);
		Assert.True(session.RunUntil(Play.Settled, 20));
		Wait.Calm(session);
		coins = user.Corns;

		Play.Click(session, "ChuiButton");
		Assert.True(GameEngine.GetInstance().ChuiMode);
		session.Execute("tap 4 4");
		Assert.False(GameEngine.GetInstance().ChuiMode);
		Assert.True(Session.CubeAt(4, 4).GetComponent<GameCube>().IsPowerCube());
		Assert.Equal(coins -= user.CHUI_COST_CORNS, user.Corns);

		Play.Click(session, "ExplodeButton");
		Assert.Equal(coins - user.EXPLODE_COST_CORNS, user.Corns);
		Wait.Calm(session);
		Assert.True(StageManager.GetInstance().BackgroundBlockGold(4, 0) && StageManager.GetInstance().BackgroundBlockGold(7, 4));

		user.Corns = 10;
		foreach (string button in new[] { "HintButton", "RefreshButton", "ChuiButton", "ExplodeButton" })
		{
			Play.Click(session, button);
			Assert.Equal(10, user.Corns);
			Assert.Contains("Not enough gold corns!!! get more???", Play.Look(session));
			Play.Click(session, "NOButton");
		}
		Assert.False(GameEngine.GetInstance().ChuiMode);
	}

	[Fact]
	public void LineOfFourMakesABombThatGildsItsSquare()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		GameEngine engine = GameEngine.GetInstance();
		StageManager stage = StageManager.GetInstance();
		// Plain jewels only: lines of four while the board filled may have left power jewels.
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
			{
				GameCube c = Session.CubeAt(x, y).GetComponent<GameCube>();
				c.PowerBomb = c.PowerDestroyRow = c.PowerDestroyColum = c.PowerDestroyCross = c.PowerDestroyThisType = false;
			}
		// Stage 1 deals five kinds, so jewels 6 and 7 line up only as arranged: row 3 reads 6 6 7 6,
		// column 2 reads 6 7 6 7 6 from the bottom, and 7s stand either side of the 6 in row 2.
		foreach ((int x, int y, int type) in new[] { (3, 0, 6), (3, 1, 6), (4, 2, 6), (3, 2, 7), (3, 3, 6), (2, 2, 6), (1, 2, 7), (0, 2, 6), (2, 1, 7), (2, 3, 7) })
		{
			GameObject cube = Session.CubeAt(x, y);
			cube.GetComponent<GameCube>().SetCubeType(type);
			engine.CubeAtPosition(x, y, type, cube);
		}
		// Cells of the bomb's square that no line crosses, where only 7s will stand: glass again,
		// whatever the fill left there.
		(int, int)[] aside = { (2, 1), (2, 3), (4, 2) };
		foreach ((int x, int y) in aside) stage.SetBackgroundBlank(x, y);

		// The 6 swiped down into row 3 stays there as a bomb (not a row, column or cross jewel) and
		// goes off later; the rest of the line breaks.
		session.Execute("swipe 4 2 down");
		Wait.Calm(session);
		GameCube bomb = Session.CubeAt(3, 2).GetComponent<GameCube>();
		Assert.True(bomb.PowerBomb);
		Assert.False(bomb.IsPowerCube());
		Assert.All(new[] { 0, 1, 3 }, y => Assert.True(stage.BackgroundBlockGold(3, y) && engine.GetCubeType(3, y) != 6));
		Assert.All(aside, c => Assert.True(stage.BackgroundBlockBlank(c.Item1, c.Item2)));

		// The 6 swiped up from the bottom lines up three in column 2 with the bomb: its square turns gold.
		session.Execute("swipe 0 2 up");
		Wait.Calm(session);
		for (int x = 2; x <= 4; x++)
			for (int y = 1; y <= 3; y++) Assert.True(stage.BackgroundBlockGold(x, y), "cell " + x + " " + y + " is not gold");
	}

	[Fact]
	public void AllGoldWinsTheStageAndPaysTheBonus()
	{
		Session session = Play.NewGame();
		Wait.Calm(session);
		int coins = UserManager.GetInstance().Corns;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++) StageManager.GetInstance().SetBackgroundGold(x, y);
		Wait.Dialog(session, "StagePassDialog");
		string text = GameObject.Find("StagePassDialog(Clone)").transform.FindChild("Bonus-Label").GetComponent<UILabel>().text;
		int bonus = int.Parse(text.Substring("BONUS: +".Length));
		Assert.InRange(bonus, 100, 120);
		Assert.True(session.RunUntil(() => UserManager.GetInstance().Corns == coins + bonus, 10));
		Assert.Equal(1, UserManager.GetInstance().GetHighLevel());

		Play.Click(session, "StageDialogNext");
		Assert.True(session.RunUntil(Play.Settled, 20));
		Assert.Equal(2, StageManager.GetInstance().CurrentStage);
		Assert.Equal(2, UserManager.GetInstance().Stage);
		Assert.True(StageManager.GetInstance().BackgroundBlockWall(0, 0));
	}

	[Fact]
	public void ComboPopupsHeroCardsAndLevelsFollowTheirRules()
	{
		Session session = Play.NewGame();
		GameView.GetInstance().AddScoreByCombo(150);
		GameView.GetInstance().AddScoreByCombo(0);
		GameObject card = new GameObject("Card");
		GameObject sprite = new GameObject("CharacterSprite");
		sprite.transform.parent = card.transform;
		sprite.AddComponent<UISprite>().spriteName = "HeroStone";
		sprite.AddComponent<CharacterMask>();
		GameObject type = new GameObject("Type-Label");
		type.transform.parent = card.transform;
		UILabel label = type.AddComponent<UILabel>();
		type.AddComponent<CharacterTypeLabel>();
		session.Frame();

		string look = Play.Look(session);
		Assert.Contains("GameView/FloatingText(Clone)/textLabel: \"+150\"", look);
		Assert.Contains("GameView/FloatingText(Clone)/textLabel: \"Great!\"", look);
		Assert.Equal(2, look.Split("FloatingText(Clone)").Length - 1);
		Assert.Equal(new Color(1f, 1f, 0.3f, 1f), sprite.GetComponent<UISprite>().color);
		Assert.Equal("Stone", label.text);
		Assert.Equal(0f, label.alpha);
		Assert.Equal(2, ExpManager.ExpToLevel(299));
		Assert.Equal(3, ExpManager.ExpToLevel(300));
		Assert.Equal(0.995f, ExpManager.ExpToPercent(299), 3);

		// The enlarged pose's four dots start at the box's corners and circle it the same way.
		GameObject hero = new GameObject("Hero");
		foreach (string part in new[] { "CharacterSprite", "AttackTarget", "KO" })
		{
			GameObject child = new GameObject(part);
			child.transform.parent = hero.transform;
			child.AddComponent<UISprite>();
		}
		CharacterAction action = hero.AddComponent<CharacterAction>();
		action.focusDot = new GameObject("FocusDot");
		action.focusDot.AddComponent<CharacterFocusDot>();
		session.Frame();
		action.TriggerAction(CharacterAction.ACTION_TYPE_SCALE_BIG);
		for (int i = 0; i < 10; i++) session.Frame();
		Vector3[] dots = new Vector3[4];
		for (int i = 0; i < 4; i++) dots[i] = hero.transform.GetChild(3 + i).localPosition;
		Assert.True(dots[0].x == 0f && dots[0].y > 0f && dots[0].y < 99f);
		Assert.True(dots[1].y == 99f && dots[1].x > 0f && dots[1].x < 139f);
		Assert.True(dots[2].x == 139f && dots[2].y > 0f && dots[2].y < 99f);
		Assert.True(dots[3].y == 0f && dots[3].x > 0f && dots[3].x < 139f);
	}
}
