// The engine host's part: the objects that the game's two scenes held, built in code with the
// inspector values and prefabs that the scripts' public fields read. Art is blank: sprites carry a
// name only, clips a name only.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each builder wraps its work in Engine.BeginLoad and Engine.EndLoad. An object goes through
/// Prefab only when a script field holds it as a template. Every other object stays in the scene
/// under the parent passed to Node.
/// </summary>
public static class Scenes
{
	// Scene 0: the startup logo.
	public static void BuildLogo()
	{
		Engine.BeginLoad();
		// The object name matters here. DotMoveTo's note says FireLogo loads level 1 once no
		// "LogoDot(Clone)" is left, so renaming this dot would change when the game moves past the
		// logo.
		GameObject dot = Prefab(Node("LogoDot", null, typeof(DotMoveTo), typeof(UISprite)));
		FireLogo logo = Node("FireLogo", null, typeof(FireLogo)).GetComponent<FireLogo>();
		logo.logoDotPrefab = dot;
		Engine.EndLoad();
	}

	// Scene 1: the menus, the board and the dialogs.
	public static void BuildGame()
	{
		Engine.BeginLoad();

		// The UI Root has no parent. The two cameras are its children, and every view and manager
		// below hangs from the UICamera's transform.
		GameObject root = Node("UI Root", null, typeof(MyUIRoot));
		GameObject camera = Node("Camera", root.transform);
		GameObject uiCamera = Node("UICamera", root.transform);
		Transform ui = uiCamera.transform;
		Node("Background", ui, typeof(UISlicedSprite), typeof(BackgroundPanel));

		// Names such as CornsLabel, CurrentStageLabel, AddCoinsButton and Title-Label appear in
		// more than one view. Session.Click picks the last active object it finds with the name,
		// so the copy in the view being shown is the one that gets clicked.
		GameObject mainMenu = Node("MainMenu", ui);
		Node("NewGameButton", mainMenu.transform, typeof(NewGameButton));
		Node("AddCoinsButton", mainMenu.transform, typeof(AddCoinsButton));
		Node("CornsLabel", mainMenu.transform, typeof(UILabel), typeof(CornsLabel));
		Node("CurrentStageLabel", mainMenu.transform, typeof(UILabel), typeof(CurrentStageLabel));
		Node("HighScoreValueLabel", mainMenu.transform, typeof(UILabel), typeof(HighScoreValueLabel));

		GameObject game = Node("Game", ui);
		BuildGameView(game.transform);

		GameObject levelUp = Node("LevelUp", ui);
		Label("Title-Label", levelUp.transform, "LEVEL UP");
		GameObject mainWorld = Node("MainWorld", ui);
		Label("Title-Label", mainWorld.transform, "WORLD");
		GameObject stagePanel2 = Node("StagePanel2", ui);
		Node("StagePanel", stagePanel2.transform, typeof(StagePanel));
		GameObject purchaseCorns = Node("PurchaseCorns", ui);
		Label("Title-Label", purchaseCorns.transform, "GOLD COINS");
		GameObject about = Node("About", ui);
		Node("AboutBackButton", about.transform, typeof(AboutBackButton));
		GameObject scroll = Node("ScrollPanel", about.transform, typeof(UIPanel));
		// NGUI reads clipRange as centre x, centre y, width and height. This clip is centred on
		// the panel's origin, 768 wide (the screen width Session.Look uses) and 900 tall.
		scroll.GetComponent<UIPanel>().clipRange = new Vector4(0, 0, 768, 900);
		Node("AboutLabel", scroll.transform, typeof(UILabel), typeof(AutoScrollLabel)).GetComponent<UILabel>().text = "ABOUT";

		// The views are handed over in the same order as Session.ViewNames lists them after
		// "none". Every view object must already be built when this runs.
		UIManager manager = Node("UIManager", ui, typeof(UIManager)).GetComponent<UIManager>();
		manager.mainMenuView = mainMenu;
		manager.gameView = game;
		manager.levelUpView = levelUp;
		manager.mainWorldView = mainWorld;
		manager.stagePanel2View = stagePanel2;
		manager.purchaseCornsView = purchaseCorns;
		manager.aboutView = about;
		manager.mainCamera = camera;
		manager.uiCamera = uiCamera;

		// IABConnection sits at the scene root and is passed on, so that every purchase button in
		// BuildMessageWindow can name it as its message target.
		GameObject iab = Node("IABConnection", null, typeof(IABConnection));
		BuildMessageWindow(ui, iab);

		FloatingTextManager floating = Node("FloatingTextManager", ui, typeof(FloatingTextManager)).GetComponent<FloatingTextManager>();
		// The floating text is built with no parent and given a textLabel child. It is then handed
		// to the manager as a template rather than left in the UI.
		GameObject text = Node("FloatingText", null, typeof(FloatingText));
		Node("textLabel", text.transform, typeof(UILabel));
		floating.floatingTextPrefab = Prefab(text);

		HomeADManager homeAd = Node("HomeADManager", ui, typeof(HomeADManager)).GetComponent<HomeADManager>();
		// The ad's two buttons are child objects of the ad, so they go into the template along
		// with its "homeAd" sprite.
		GameObject ad = Node("HomeAD", null, typeof(UISprite));
		ad.GetComponent<UISprite>().spriteName = "homeAd";
		Node("HomeADButton", ad.transform, typeof(HomeADButton));
		Node("ADCloseButton", ad.transform, typeof(ADCloseButton));
		homeAd.adPrefab = Prefab(ad);

		AttackEffect attack = Node("AttackEffect", ui, typeof(AttackEffect)).GetComponent<AttackEffect>();
		// Each name here becomes both the bullet's object name and the sprite name of its
		// BuletSprite child.
		attack.attackEffectFirePrefab = Bulet("AttackEffectFire");
		attack.attackEffectWaterPrefab = Bulet("AttackEffectWater");
		attack.attackEffectMetalPrefab = Bulet("AttackEffectMetal");
		attack.attackEffectStonePrefab = Bulet("AttackEffectStone");
		attack.attackEffectBlackPrefab = Bulet("AttackEffectBlack");
		attack.attackEffectLightPrefab = Bulet("AttackEffectLight");
		GameObject waiting = Node("WaitingWindow-Dialog", null);
		Label("WaitingLabel", waiting.transform, "");
		Node("WaitingWindow", ui, typeof(WaitingWindow)).GetComponent<WaitingWindow>().waitingWindowPrefab = Prefab(waiting);

		BuildGameEngine();

		MusicManager music = Node("MusicManager", null, typeof(MusicManager)).GetComponent<MusicManager>();
		// Every public field of type AudioClip gets a clip named after the field. A new clip field
		// on MusicManager is therefore filled without any edit here.
		foreach (FieldInfo field in typeof(MusicManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip)) field.SetValue(music, new AudioClip(field.Name));
		}
		// These managers are only added as components; no field on them is set.
		Node("SkillManager", null, typeof(SkillManager));
		Node("AdBannerManager", null, typeof(AdBannerManager));
		Node("BillingReceiver", null, typeof(MyUnityGameObjectReceiver));
		Node("GameCenterConnection", null, typeof(GameCenterConnection));

		Engine.EndLoad();
	}

	private static void BuildGameView(Transform game)
	{
		GameObject viewObject = Node("GameView", game, typeof(GameView));
		GameView view = viewObject.GetComponent<GameView>();
		Transform v = viewObject.transform;
		// These three panels are not stored in any GameView field. They exist only as scene
		// objects under GameView.
		Node("GameOver-Panel", v, typeof(UIPanel));
		Node("Pause-Panel", v, typeof(UIPanel));
		Node("NewScore-Panel", v, typeof(UIPanel));
		view._gameoverPanel = Node("GameoverPanel", v, typeof(UIPanel)).GetComponent<UIPanel>();
		GameObject next = Node("NextStagePanel", v, typeof(UIPanel), typeof(NextStageClick));
		Label("Level-Label", next.transform, "");
		view._nextStagePanel = next.GetComponent<UIPanel>();
		view._completeLevelPanel = Node("CompleteLevelPanel", v, typeof(UIPanel)).GetComponent<UIPanel>();

		// The control panel is a sibling of GameView under the game view object, not its child.
		// Its TimeLeft and StepLeft objects are linked to it through its fields.
		GameControlPanel control = Node("GameControlPanel", game, typeof(GameControlPanel)).GetComponent<GameControlPanel>();
		GameObject timeLeft = Node("TimeLeft", control.transform, typeof(GameClock));
		Label("Time-Label", timeLeft.transform, "");
		timeLeft.GetComponent<GameClock>()._fillSprite = Node("Time-Fill", timeLeft.transform, typeof(UIFilledSprite)).GetComponent<UIFilledSprite>();
		GameObject fire = Node("ClockFire", timeLeft.transform, typeof(ParticleSystem), typeof(ClockFire));
		Node("Sparks", fire.transform, typeof(ParticleSystem));
		GameObject stepLeft = Node("StepLeft", control.transform, typeof(StepPanel));
		stepLeft.GetComponent<StepPanel>()._label = Label("Step-Label", stepLeft.transform, "");
		control.timeLeft = timeLeft;
		control.stepLfet = stepLeft;

		Node("StageCompletePanel", game, typeof(UISprite), typeof(StageCompletePanel)).GetComponent<UISprite>().spriteName = "stageComplete";
		Node("ComboLabel", game, typeof(UILabel), typeof(ComboLabel));
		Node("CurrentStageLabel", game, typeof(UILabel), typeof(CurrentStageLabel));
		Node("CornsLabel", game, typeof(UILabel), typeof(CornsLabel));
		Node("PauseButton", game, typeof(PauseButton));
		Node("HintButton", game, typeof(HintButton));
		Node("RefreshButton", game, typeof(RefreshButton));
		GameObject chui = Node("ChuiButton", game, typeof(UIImageButton), typeof(ChuiButton));
		Node("SlicedSprite (AddCoinsButton)", chui.transform, typeof(UISlicedSprite));
		Node("ExplodeButton", game, typeof(ExplodeButton));
		// The main menu's AddCoinsButton keeps gameView at its default of false. Only this copy
		// marks itself as belonging to the board screen.
		Node("AddCoinsButton", game, typeof(AddCoinsButton)).GetComponent<AddCoinsButton>().gameView = true;
	}

	private static void BuildMessageWindow(Transform ui, GameObject iab)
	{
		MessageWindow window = Node("MessageWindow", ui, typeof(MessageWindow)).GetComponent<MessageWindow>();

		GameObject message = Node("MessageWindow-Dialog", null);
		Label("Label", message.transform, "");
		Label("Message-Label", message.transform, "");
		Node("OKButton", message.transform, typeof(UIImageButton), typeof(MessageOKButton));
		GameObject no = Node("NOButton", message.transform, typeof(UIImageButton), typeof(MessageNOButton));
		Label("Label", no.transform, "NO");
		Node("BlankArea", message.transform, typeof(MessageWindowBlankClick));
		window.messageWindowPrefab = Prefab(message);

		GameObject purchase = Node("PurchaseWindow", null);
		Label("Title-Label", purchase.transform, "GET GOLD COINS");
		Node("PurchaseCloseButton", purchase.transform, typeof(PurchaseCloseButton));
		// Each string is used both as the object's name and as the functionName that NGUI's
		// UIButtonMessage sends to the IABConnection object. Every entry must therefore match a
		// method name on that receiver.
		foreach (string buy in new string[] { "Buy2000Corns", "Buy5000Corns", "Buy12000Corns", "Buy21000Corns", "Buy32000Corns", "Buy45000Corns", "Buy99999Corns", "BuyDisableAd" })
		{
			UIButtonMessage button = Node(buy, purchase.transform, typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
			button.target = iab;
			button.functionName = buy;
		}
		window.goldCornsPurchaseWindowPrefab = Prefab(purchase);

		GameObject pass = Node("StagePassDialog", null);
		Label("Bonus-Label", pass.transform, "");
		Label("score-Label", pass.transform, "");
		Node("StageDialogNext", pass.transform, typeof(StageDialogNext));
		Node("StageDialogReplay", pass.transform, typeof(StageDialogReplay));
		Node("StagePassBackButton", pass.transform, typeof(StagePassBackButton));
		window.StagePassDialogPrefab = Prefab(pass);

		GameObject failed = Node("StageFailedDialog", null);
		Label("Title-Label", failed.transform, "STAGE FAILED");
		Node("GameOverReplayButton", failed.transform, typeof(GameOverReplayButton));
		Node("GameOverBackButton", failed.transform, typeof(GameOverBackButton));
		window.StageFailedDialogPrefab = Prefab(failed);

		GameObject pause = Node("PauseDialog", null);
		Label("Title-Label", pause.transform, "PAUSED");
		Node("PauseBackButton1", pause.transform, typeof(PauseBackButton1));
		Node("PauseNewGameButton", pause.transform, typeof(PauseNewGameButton));
		window.PauseDialogPrefab = Prefab(pause);

		GameObject play = Node("StagePlayDialog", null, typeof(StagePlayPanel));
		Label("Level-Label", play.transform, "");
		Label("LevelTarget-Label", play.transform, "");
		window.StagePlayDialogPrefab = Prefab(play);

		GameObject stepUp = Node("StepUpDialog", null);
		Label("Title-Label", stepUp.transform, "OUT OF MOVES: 10 MORE?");
		Node("StepDialogOK", stepUp.transform, typeof(StepDialogOK));
		Node("StepUpDialogBack", stepUp.transform, typeof(StepUpDialogBack));
		window.StepUpDialogPrefab = Prefab(stepUp);

		GameObject timeUp = Node("TimeUpDialog", null);
		Label("Title-Label", timeUp.transform, "TIME UP: 20 SECONDS MORE?");
		Node("TimeUpDialogOK", timeUp.transform, typeof(TimeUpDialogOK));
		Node("TimeUpDialogBack", timeUp.transform, typeof(TimeUpDialogBack));
		window.TimeUpDialogPrefab = Prefab(timeUp);

		GameObject gamePass = Node("GamePassDialog", null);
		Label("Title-Label", gamePass.transform, "ALL STAGES CLEARED");
		Node("StageDialogBack", gamePass.transform, typeof(StageDialogBack));
		window.GamePassDialogPrefab = Prefab(gamePass);
	}

	private static void BuildGameEngine()
	{
		GameObject engineObject = Node("GameEngine", null, typeof(GameEngine));
		GameEngine engine = engineObject.GetComponent<GameEngine>();
		// These paths are relied on elsewhere. Session.TapCell looks up "Anchor/BackgroundPanel",
		// Session.CubeAt scans the game panel's children for cubes, and GameHint must sit under
		// Anchor/GamePanel.
		GameObject anchor = Node("Anchor", engineObject.transform);
		GameObject gamePanel = Node("GamePanel", anchor.transform, typeof(UIPanel));
		Node("BackgroundPanel", anchor.transform, typeof(UIPanel));
		engine._background1Panel = Node("Background1Panel", engineObject.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		Node("GameHint", gamePanel.transform, typeof(UISprite), typeof(GameHint)).GetComponent<UISprite>().spriteName = "hint";
		Node("ChuiScript", gamePanel.transform, typeof(UISprite), typeof(ChuiScript)).GetComponent<UISprite>().spriteName = "hammer";

		// This gives an 8 by 8 board of 80-unit tiles. Session.TapCell matches a tile at (col *
		// 80, row * 80), so row 2, col 3 is at (240, 160), and the last cell is at (560, 560).
		// Session.Swipe's ±80 offsets move exactly one tile.
		engine.colum = 8;
		engine.row = 8;
		engine.tileWidth = 80;
		engine.tileHeight = 80;
		engine._cubeMoveSpeed = 600;

		// The cube template collects all its destroy, strike and power effects before Prefab.
		// Every cube the engine makes from cubePrefab carries the same references.
		GameObject cube = Node("Cube", null, typeof(GameCube), typeof(UIImageButton));
		Node("Background", cube.transform, typeof(UISprite));
		Node("ForeGround", cube.transform, typeof(UISprite)).GetComponent<UISprite>().alpha = 0f;
		GameCube gameCube = cube.GetComponent<GameCube>();
		gameCube.DestroyEffectRed = Effect("DestroyEffectRed");
		gameCube.DestroyEffectBlue = Effect("DestroyEffectBlue");
		gameCube.DestroyEffectYellow = Effect("DestroyEffectYellow");
		gameCube.DestroyEffectGreen = Effect("DestroyEffectGreen");
		gameCube.DestroyEffectOri = Effect("DestroyEffectOri");
		gameCube.DestroyEffectPurple = Effect("DestroyEffectPurple");
		gameCube.DestroyingEffectPrefab = Effect("DestroyingEffect");
		gameCube.StrikeEffectPrefab = Effect("StrikeEffect");
		gameCube.PowerPrefab = Overlay("Power", "power");
		gameCube.PowerBombPrefab = Overlay("PowerBomb", "bomb");
		gameCube.PowerBombTypePrefab = Overlay("PowerBombType", "bombType");
		engine.cubePrefab = Prefab(cube);

		engine.cubeBackgroundPrefab = Prefab(Node("CubeBackground", null, typeof(UISprite), typeof(GameCubeBackground)));
		engine.cubeTestPrefab = Prefab(Node("CubeTest", null, typeof(UILabel), typeof(CubeTestScript)));
		engine.cubeBuletFire = Prefab(Node("CubeBulet", null, typeof(UISprite), typeof(CubeBuletScript), typeof(ScoreBulet)));
		// The coin sprite name is set through the field after Prefab, so it lands on the object
		// that Engine.MakePrefab returned.
		engine.cubeBuletFire.GetComponent<UISprite>().spriteName = "coin";

		engine.fireAttackEffectPrefab = Effect("FireAttackEffect");
		engine.waterAttackEffectPrefab = Effect("WaterAttackEffect");
		engine.woodHealEffectPrefab = Effect("WoodHealEffect");
		engine.metalAttackEffectPrefab = Effect("MetalAttackEffect");
		engine.stoneAttackEffectPrefab = Effect("StoneAttackEffect");
		engine.blackAttackEffectPrefab = Effect("BlackAttackEffect");
		engine.lightAttackEffectPrefab = Effect("LightAttackEffect");
		engine.magicColumPrefab = Effect("MagicColum");
		engine.magicRowPrefab = Effect("MagicRow");
		engine.magicSquarePrefab = Effect("MagicSquare");
	}

	// An effect that shows for a while, then goes.
	private static GameObject Effect(string name)
	{
		// The effect's name doubles as its sprite name. For example, Effect("MagicRow") draws the
		// sprite "MagicRow".
		GameObject effect = Node(name, null, typeof(UISprite), typeof(DestroyMe2S));
		effect.GetComponent<UISprite>().spriteName = name;
		return Prefab(effect);
	}

	// A bullet that flies across the screen: its script and the sprite that it shrinks on arrival.
	private static GameObject Bulet(string name)
	{
		GameObject bulet = Node(name, null, typeof(BuletScript));
		// The sprite is on a child rather than on the bullet object itself. Scaling the child
		// leaves the BuletScript object's own transform as it was.
		Node("BuletSprite", bulet.transform, typeof(UISprite)).GetComponent<UISprite>().spriteName = name;
		return Prefab(bulet);
	}

	/// <summary>
	/// An overlay is like Effect but has no DestroyMe2S component, and its sprite name is given
	/// separately from its object name.
	/// </summary>
	private static GameObject Overlay(string name, string sprite)
	{
		GameObject overlay = Node(name, null, typeof(UISprite));
		overlay.GetComponent<UISprite>().spriteName = sprite;
		return Prefab(overlay);
	}

	// An object with its components; one that takes clicks is drawn as a sprite named "button".
	private static GameObject Node(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root, which is how every template above is
		// built.
		if (parent != null) go.transform.parent = parent;
		bool button = false;
		foreach (Type type in components)
		{
			go.AddComponent(type);
			// The search covers public and non-public instance methods. For example, a button
			// script with a private OnClick still counts.
			button |= type.GetMethod("OnClick", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null;
		}
		// The check runs after all components are added, so an object given both a clicker and a
		// UILabel or UISprite keeps that widget and gets no "button" sprite.
		if (button && go.GetComponent<UIWidget>() == null) go.AddComponent<UISprite>().spriteName = "button";
		return go;
	}

	private static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Node(name, parent, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	private static GameObject Prefab(GameObject go)
	{
		// Every template passes through here, so a change to how templates are made only needs
		// Engine.MakePrefab to change.
		return Engine.MakePrefab(go);
	}
}
