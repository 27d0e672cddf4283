// The engine host's part at run time: loads the scenes, runs the frames at a steady rate, and turns
// typed commands into the taps, swipes and keys that the device and NGUI would deliver. `look` and
// `board` are the renderer's plain stand-in: they print what the screen would show.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Text;
using UnityEngine;

public class Session
{
	public const string Help =
		"commands: frames N | click NAME | swipe ROW COL up|down|left|right | tap ROW COL | tap | back | suspend | resume | look | board | quit";

	private static readonly string[] ViewNames = { "none", "main menu", "game", "level up", "main world", "stage panel", "purchase coins", "about" };

	private readonly Stopwatch clock = Stopwatch.StartNew();
	private double nextFrame;

	// Frames a second; 0 runs them as fast as they come.
	public int FramesPerSecond = 60;

	public Session(int level)
	{
		Engine.Reset();
		Engine.LevelLoader = Load;
		Load(level);
	}

	private void Load(int level)
	{
		Engine.ClearScene();
		Debug.Log("[host] scene " + level);
		if (level == 0) Scenes.BuildLogo();
		else Scenes.BuildGame();
	}

	public void Frame()
	{
		if (FramesPerSecond > 0)
		{
			double wait = nextFrame - clock.Elapsed.TotalSeconds;
			if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
			nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds - 0.1) + 1.0 / FramesPerSecond;
		}
		Engine.Frame();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Application.isQuitting; i++) Frame();
	}

	// Runs frames until the condition holds, for at most the given seconds of frames.
	public bool RunUntil(Func<bool> condition, double seconds)
	{
		Stopwatch waited = Stopwatch.StartNew();
		while (!condition())
		{
			if (waited.Elapsed.TotalSeconds > seconds || Application.isQuitting) return false;
			Frame();
		}
		return true;
	}

	// Carries out one command; returns what it prints, or null for quit.
	public string Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		try
		{
			switch (words[0])
			{
				case "frames":
					Frames(int.Parse(words[1]));
					return "";
				case "click":
					return Click(string.Join(" ", words, 1, words.Length - 1));
				case "swipe":
					return Swipe(int.Parse(words[1]), int.Parse(words[2]), words[3]);
				case "tap":
					return words.Length == 3 ? TapCell(int.Parse(words[1]), int.Parse(words[2])) : TapScreen();
				case "back":
					Input.SetKey(KeyCode.Escape, true);
					Frame();
					Input.SetKey(KeyCode.Escape, false);
					return "";
				case "suspend":
					Engine.Broadcast("OnApplicationPause", true);
					return "";
				case "resume":
					Engine.Broadcast("OnApplicationPause", false);
					return "";
				case "look":
					return Look();
				case "board":
					return Board();
				case "quit":
					return null;
				default:
					return Help;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return Help;
		}
	}

	// OnClick to the active object of that name, the newest when there are several (a dialog
	// opened last lies on top), as NGUI's camera sends it on a tap.
	private string Click(string name)
	{
		GameObject target = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go.name == name && go.activeInHierarchy) target = go;
		}
		if (target == null) return "nothing named " + name + " is on the screen";
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frame();
		return "";
	}

	private string TapScreen()
	{
		Input.SetTouches(new Touch(TouchPhase.Ended, new Vector2(384, 568)));
		Frame();
		Input.SetTouches();
		return "";
	}

	private string Swipe(int row, int col, string direction)
	{
		GameObject cube = CubeAt(row, col);
		if (cube == null) return "no jewel at " + row + " " + col;
		Vector2 end;
		switch (direction)
		{
			case "up": end = new Vector2(0, 80); break;
			case "down": end = new Vector2(0, -80); break;
			case "left": end = new Vector2(-80, 0); break;
			case "right": end = new Vector2(80, 0); break;
			default: return Help;
		}
		Press(cube, end);
		return "";
	}

	// OnPress to the topmost object at the cell: the jewel, else its background tile.
	private string TapCell(int row, int col)
	{
		GameObject target = CubeAt(row, col);
		if (target == null)
		{
			GameEngine engine = GameEngine.GetInstance();
			Transform tiles = engine.transform.FindChild("Anchor/BackgroundPanel");
			for (int i = 0; i < tiles.childCount; i++)
			{
				Transform tile = tiles.GetChild(i);
				if (tile.localPosition.x == col * engine.tileWidth && tile.localPosition.y == row * engine.tileHeight) target = tile.gameObject;
			}
		}
		if (target == null) return "nothing at " + row + " " + col;
		Press(target, new Vector2(0, 0));
		return "";
	}

	// A touch begins on the object; on the next frame it ends at the given offset, then lifts.
	private void Press(GameObject target, Vector2 end)
	{
		Input.SetTouches(new Touch(TouchPhase.Began, new Vector2(0, 0)));
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frame();
		Input.SetTouches(new Touch(TouchPhase.Ended, end));
		Frame();
		if (target) target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Input.SetTouches();
	}

	public static GameObject CubeAt(int row, int col)
	{
		GameEngine engine = GameEngine.GetInstance();
		if (engine == null || engine.GamePanel == null) return null;
		Transform panel = engine.GamePanel.transform;
		for (int i = 0; i < panel.childCount; i++)
		{
			GameCube cube = panel.GetChild(i).GetComponent<GameCube>();
			if (cube != null && cube.GetCOX() == row && cube.GetCOY() == col && !cube.IsDestroying()) return cube.gameObject;
		}
		return null;
	}

	// Each visible label's text and sprite's name, by object path: not scaled to nothing, not
	// transparent, not off the 768x1136 screen; the board's own tiles are left to `board`.
	public string Look()
	{
		StringBuilder text = new StringBuilder();
		UIManager manager = UIManager.GetInstance();
		if (manager != null) text.AppendLine("view: " + ViewNames[manager.CurrentView]);
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.activeInHierarchy || OnBoard(go.transform)) continue;
			Vector3 scale = go.transform.lossyScale, at = go.transform.position;
			if (scale.x < 0.01f || scale.y < 0.01f || Mathf.Abs(at.x) >= 768f || Mathf.Abs(at.y) >= 1136f) continue;
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget == null || widget.alpha <= 0f) continue;
			if (widget is UILabel label && label.text != "") text.AppendLine(Path(go.transform) + ": \"" + label.text + "\"");
			else if (widget is UISprite sprite && sprite.spriteName != "") text.AppendLine(Path(go.transform) + " [" + sprite.spriteName + "]");
		}
		return text.ToString().TrimEnd();
	}

	private static bool OnBoard(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			if (t.GetComponent<GameCube>() != null || t.GetComponent<GameCubeBackground>() != null) return true;
		}
		return false;
	}

	private static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	// The board as a grid, top row first: each cell's jewel type (GameEngine.GetCubeType; - none,
	// * breaking, ~ swapping) and the cell's state (. glass, G gold, # wall, c chain, C double chain).
	public string Board()
	{
		GameEngine engine = GameEngine.GetInstance();
		if (engine == null || !engine.GameTimePlaying() && UIManager.GetInstance().CurrentView != VIEW_ID.VIEW_ID_GAME) return "no board";
		StageManager stage = StageManager.GetInstance();
		StringBuilder text = new StringBuilder();
		text.AppendLine("stage " + stage.CurrentStage + ", coins " + UserManager.GetInstance().Corns);
		text.Append("    ");
		for (int col = 0; col < engine.colum; col++) text.Append(" " + col + " ");
		text.AppendLine();
		for (int row = engine.row - 1; row >= 0; row--)
		{
			text.Append(row.ToString().PadLeft(2) + "  ");
			for (int col = 0; col < engine.colum; col++)
			{
				int type;
				try { type = engine.GetCubeType(row, col); }
				catch (NullReferenceException) { return "no board"; }
				char jewel = type > 0 ? (char)('0' + type) : type == -1 ? '*' : type == -2 ? '~' : '-';
				char cell = stage.BackgroundBlockWall(row, col) ? '#' : stage.BackgroundBlockGold(row, col) ? 'G'
					: stage.BackgroundBlockChain(row, col) ? 'c' : stage.BackgroundBlockDChain(row, col) ? 'C' : '.';
				text.Append(" " + jewel + cell);
			}
			text.AppendLine();
		}
		return text.ToString().TrimEnd();
	}
}
