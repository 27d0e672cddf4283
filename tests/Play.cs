// Test helper: a fresh run of the start program's scene, with its saved data in a new folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// A new run: the game's static singletons forgotten, as in a new process.
	public static Session Start(int level)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "jewels-test-" + Guid.NewGuid().ToString("N"));
		Application.isQuitting = false;
		foreach (Type type in new[] { typeof(UserManager), typeof(StageManager), typeof(ComboManager), typeof(UIManager) })
		{
			type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		Session session = new Session(level);
		session.FramesPerSecond = 200;
		if (level == 1) Assert.True(session.RunUntil(() => UIManager.GetInstance().CurrentView == VIEW_ID.VIEW_ID_MAIN_MENU, 5));
		return session;
	}

	// From the main menu: the new-game button, its OK, then the board fills and settles.
	public static Session NewGame()
	{
		Session session = Start(1);
		Click(session, "NewGameButton");
		Click(session, "OKButton");
		Assert.True(session.RunUntil(Settled, 20), "the board did not fill");
		return session;
	}

	public static void Click(Session session, string name)
	{
		Assert.Equal("", session.Execute("click " + name));
	}

	public static bool Settled()
	{
		GameEngine engine = GameEngine.GetInstance();
		for (int x = 0; x < engine.row; x++)
		{
			for (int y = 0; y < engine.colum; y++)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(x, y)) continue;
				GameObject cube = Session.CubeAt(x, y);
				if (cube == null || engine.GetCubeType(x, y) <= 0) return false;
				GameCube c = cube.GetComponent<GameCube>();
				if (c.IsMoving() || c.IsFalling() || c.IsDestroying()) return false;
			}
		}
		return true;
	}

	public static int[,] Types()
	{
		GameEngine engine = GameEngine.GetInstance();
		int[,] types = new int[engine.row, engine.colum];
		for (int x = 0; x < engine.row; x++)
			for (int y = 0; y < engine.colum; y++) types[x, y] = engine.GetCubeType(x, y);
		return types;
	}

	public static int GoldCells()
	{
		int gold = 0;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++) if (StageManager.GetInstance().BackgroundBlockGold(x, y)) gold++;
		return gold;
	}

	// A swipe (row, col, direction) whose swap makes a line of exactly three with a glass cell in
	// it, and the cells of that line; with lines false, a swipe whose swap makes no line.
	public static (int, int, string, List<(int, int)>) FindSwipe(bool lines)
	{
		int[,] t = Types();
		for (int x = 0; x < 8; x++)
		{
			for (int y = 0; y < 8; y++)
			{
				foreach ((int dx, int dy, string name) in new[] { (1, 0, "up"), (0, 1, "right") })
				{
					if (x + dx > 7 || y + dy > 7) continue;
					int[,] s = (int[,])t.Clone();
					(s[x, y], s[x + dx, y + dy]) = (s[x + dx, y + dy], s[x, y]);
					if (s[x, y] == s[x + dx, y + dy]) continue;
					List<(int, int)> line = Line(s, x, y);
					List<(int, int)> other = Line(s, x + dx, y + dy);
					if (!lines && line == null && other == null) return (x, y, name, null);
					if (lines && (line == null) != (other == null))
					{
						line = line ?? other;
						if (line.Exists(c => StageManager.GetInstance().BackgroundBlockBlank(c.Item1, c.Item2))) return (x, y, name, line);
					}
				}
			}
		}
		throw new InvalidOperationException("no such swipe on this board");
	}

	// The cells of the line through (x, y) when it is exactly three long and crosses no other line.
	private static List<(int, int)> Line(int[,] s, int x, int y)
	{
		List<(int, int)> v = new List<(int, int)> { (x, y) }, h = new List<(int, int)> { (x, y) };
		for (int i = x - 1; i >= 0 && s[i, y] == s[x, y]; i--) v.Add((i, y));
		for (int i = x + 1; i < 8 && s[i, y] == s[x, y]; i++) v.Add((i, y));
		for (int j = y - 1; j >= 0 && s[x, j] == s[x, y]; j--) h.Add((x, j));
		for (int j = y + 1; j < 8 && s[x, j] == s[x, y]; j++) h.Add((x, j));
		if (v.Count >= 3 && h.Count >= 3) return null;
		if (v.Count == 3) return v;
		if (h.Count == 3) return h;
		return null;
	}

	public static string Look(Session session)
	{
		return session.Execute("look");
	}

	// What is logged while the action runs: the ad stand-ins and the store link only log.
	public static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}
}

public static class Wait
{
	// Until the board has settled and no coin is still flying to the counter.
	public static void Calm(Session session)
	{
		Assert.True(session.RunUntil(() => Play.Settled() && GameObject.Find("CubeBulet(Clone)") == null, 20), "the board did not settle");
	}

	public static void Dialog(Session session, string name)
	{
		Assert.True(session.RunUntil(() => GameObject.Find(name + "(Clone)") != null, 5), name + " did not open");
	}
}
