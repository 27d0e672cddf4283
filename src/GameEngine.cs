using System;
using System.Collections;
using UnityEngine;

public class GameEngine : MonoBehaviour
{
	public int colum; // Number of colums in the map.
	public int row;
	public float tileWidth; // The width of a tile in the game, 45 in this project.
	public float tileHeight; // The height of a tile. It's the same as tileWidth so the tile is square.

	public int strikePowerFactor = 6;
	public int timeLimit = 100; // Time limite for the game.
	public int _cubeTypeCount;  // The number of jewel colors in current stage.
	public float _cubeMoveSpeed;
	private int _timeBonusStep = 1;
	private int _timeBonusFrameGap = 2;

	public GameObject cubePrefab;
	public GameObject cubeFocusPrefab;
	public GameObject cubeBackgroundPrefab;
	private bool testCube = false;
	public GameObject cubeTestPrefab;
	// Different "jewel"
	public GameObject cubeBuletFire;
	public GameObject cubeBuletWater;
	public GameObject cubeBuletStone;
	public GameObject cubeBuletMetal;
	public GameObject cubeBuletWood;
	public GameObject cubeBuletBlack;
	public GameObject cubeBuletLight;
	
	// Different effects
	public GameObject fireAttackEffectPrefab;
	public GameObject waterAttackEffectPrefab;
	public GameObject woodHealEffectPrefab;
	public GameObject metalAttackEffectPrefab;
	public GameObject stoneAttackEffectPrefab;
	public GameObject blackAttackEffectPrefab;
	public GameObject lightAttackEffectPrefab;

	// Power gems effect
	public GameObject magicColumPrefab;
	public GameObject magicRowPrefab;
	public GameObject magicSquarePrefab;
	public GameObject magicAllPrefab;
	public GameObject magicTimePrefab;
	public GameObject magicScoreFactorPrefab;

    public bool timeMode;  // A play mode switch. If it's true, the game is played in time as a measurement, otherwise, it plays in step meassurement.
	public bool stepMode = false;

	public bool fixHole = false;
	
	/// <summary>
	/// Both codes are negative so they never clash with a cube type.
	/// </summary>
	private const int GAME_CUBE_SWITCHING = -2;
	private const int GAME_CUBE_DESTROYING = -1;
	
	public const int GAME_CUBE_NONE = 0;
	public const int GAME_CUBE_TYPE1 = 1;
	public const int GAME_CUBE_TYPE2 = 2;
	public const int GAME_CUBE_TYPE3 = 3;
	public const int GAME_CUBE_TYPE4 = 4;
	public const int GAME_CUBE_TYPE5 = 5;
	public const int GAME_CUBE_TYPE6 = 6;
	public const int GAME_CUBE_TYPE7 = 7;
	
	public const int GAME_CUBE_FIRE = 1;
	public const int GAME_CUBE_WATER = 2;
	public const int GAME_CUBE_METAL = 3;
	public const int GAME_CUBE_WOOD = 4;
	public const int GAME_CUBE_STONE = 5;
	public const int GAME_CUBE_BLACK = 6;
	public const int GAME_CUBE_LIGHT = 7;

	private const int BIRTH_PLACE_OFFSET = 800; // The place where the new-born cube will be created.
	private const int CUBE_DAMAGE = 15;
	
	// Game states.
	private const int GAME_STATE_NONE = 0;
	private const int GAME_STATE_INIT = 1;
	private const int GAME_STATE_READY = 2;
	private const int GAME_STATE_DISTROYING = 3;
	private const int GAME_STATE_OVER = 4;
	
	private const int GAME_INIT_FRMAE_GAP = 1; // The number of frames between each new-born cube. 
	private const int GAME_CLEAR_GAP = 2;  // While the stage is cleared, one cube falls every 2 frames.
	private const int GAME_CLEAR_FRAME_COUNTS = 200;  // 200 frames after the stage is cleared, the game converts to time bonus mode.	

	private const int GAME_OVER_PENDING_FRAMES = 60; // While the board need sweeping, the time limit stoops for some frames.
	
	// Hint direction codes.
	public const int HINT_DRECTION_LEFT = 1;
	public const int HINT_DRECTION_RIGHT = 2;
	public const int HINT_DRECTION_UP = 3;
	public const int HINT_DRECTION_DOWN = 4;

	private const float SHAKE_Y_OFFSET = 1.0f; // Shake the game board after some cubes drop. The shake distance is SHAKE_Y_OFFSET and the duration is SHAKE_FRAME.
	private const int SHAKE_FRAME = 6;
	private const float SHAKE_BACK_FACTOR = 0.3f;
	
	// Insert advertisment after launching the game and some frames for loading.
	private const int INTERSTITIAL_GAP_FRAMES = 20;

	// To hold all GameObject.
	private  UIPanel _gamePanel;
	private  UIPanel _backgroundPanel;
	private int _totalCubeNums; // How many cubes exist in the stage.
	
	/// <summary>
	/// Values in _data: -2 switching, -1 destroying, 0 empty, 1 to 7 cube types.
	/// </summary>
	private int[, ] _data; // To recode all cube data, with the index as the position and the value as the type for each position.
	private GameObject[, ] _cubeData; // To hold the cube object in each location.
	private GameObject[, ] _backgroundBlock;
	private int _moveCubeX;  // Only for the cases of moving a cube without switching. 
	private int _moveCubeY;
	private bool _moveCubeFlag;
	
	private int _gameState; // Current game state.

	private int _gameInitIndexX;
	private int _gameInitIndexY;
	private int _gameInitFrameIndex;
	private Queue birthQueue;
	private int birthQueueIndex;
	private ArrayList fallingCubes;
	private ArrayList allCubes;

	private int _pressedCubeX;
	private int _pressedCubeY;
	private int _draggedCubeX;
	private int _draggedCubeY;

	private bool _switching; // A flag to mark if it is switching two neighboring cubes.
	private int _switchingCube1X; // To record the switching cube.
	private int _switchingCube1Y;
	private int _switchingCube2X;
	private int _switchingCube2Y;
	private int _switchingCount; // A cube switching involve two cubes. Only after the both are finished, we can set _switching to false to mark as a "Switching" is done.
	private bool _switchingPass; // At some circumstance, cubes should be returned to their original position after witch, e.g., when it doesn't crash other cubes.
	
	private bool _gamePause; // A flag to mark if the game is pearsed.
	private bool _gamePlaying; // A flag indicating if a game is on-going.
	private bool _gameClear; // The main game is finished.
	private bool _timeBonus; // Stage bonus points are calculated here.
	private int _timeBonusValue; // This value is the bonus for current stage.
	private int _timeFrameIndex;
	
	private bool _gamePendingV;
	private int _gameClearIndex;
	
	private GameObject _cubeBackground;
	
	private bool _pendingGameLose; // The play failed, either due to timeout or steps all used up.
	private bool _pendingGameStepOver; // Steps used up, the failure is pending.
	private bool _pendingGameVictory; // Play completed.
	private int _pendingFrameCount;
	
	private System.DateTime lastUpdateTime;
	private System.DateTime _gameStartTime;

	private int hintX;
	private int hintY;
	private int hintDirection;
	
	private Vector3 _orignalPosition;
	private int shakeIndex; // Shake thew whole game board after some cubes drop.
	public UnityEngine.ParticleEmitter _gameParticle; // A particle system for some color background and reduce the brightness of cubes.
	private bool powerGemFlag; // Marking if player makes an invoke after a power-gem is created.

	private int magicFactor = 1; // It counts how many "3 or many same color in a row or a column" a player invoke in a row.
	private bool _pausedByInterstitial; // If an interstitial is loaded, this flag is set. After returning from the interstitial, the game continues.
	private bool _pendingDisplayInterstitial;  // Insert advertisment after launching the game and some frames for loading.
	private int _pendingDisplayInterstitialIndex;
	
	public UIPanel _background1Panel;   // To display the green field in the background.
	private Vector3 _backgroundOrigPos;
	
	// In "continous break" mode, a little rocket fly above the play board and break a designated cube.
	private bool _pendingNChained;
	private int _pendingNChainedIndex;
	private int _pendingNChainedX = -1;
	private int _pendingNChainedY = -1;
	private int _pendingNChainedType;
	private GameObject _pendingNChainedCube;

	// There are coupon to make the rocket (or chui) fly, in order to treak a designated cube.
	private bool chuiMode = false;
	private int chuiX = -1;
	private int chuiY = -1;

	public GameObject _powerBirthPrefab; // Power gem

	// Pause the game while a message is poped, with this time stamp.
	private System.DateTime backupPauseTime;
	
	// The singleton instance.
	private static GameEngine _instance;
	
	// Setup game state (You'll need to initialize the game state in Awake/Start before the Update Function gets initialized)
	void Start()
	{
		// GetInstance returns null until this Start has run.
		_instance = this;
		_pendingGameLose = false;
		_pendingGameVictory = false;
		_pendingFrameCount  = 0;
		
		GameObject anchor = transform.FindChild("Anchor").gameObject;
		_gamePanel = anchor.transform.FindChild("GamePanel").GetComponent(typeof(UIPanel)) as UIPanel;
		_backgroundPanel = anchor.transform.FindChild("BackgroundPanel").GetComponent(typeof(UIPanel)) as UIPanel;
		// There are only seven cube types.
		if (_cubeTypeCount > 7) _cubeTypeCount = 7;
		
		ToState (GAME_STATE_NONE);
		
		lastUpdateTime = System.DateTime.Now;
		
		// To make the game more smooth.
		Application.targetFrameRate = 300;

        // Turn off the fileld layer background.
        if (_background1Panel != null)
        {
            _background1Panel.gameObject.active = false;
            _backgroundOrigPos = _background1Panel.transform.localPosition;
        }
		
		_orignalPosition = _gamePanel.transform.localPosition;
		
		if (_gameParticle != null)
		{
			_gameParticle.gameObject.active = false;
		}
	}
	
	void CheckInterstitial()
	{
		_pendingDisplayInterstitialIndex++;
		// The interstitial flag is cleared on the 21st call after a resume.
		if (_pendingDisplayInterstitialIndex > INTERSTITIAL_GAP_FRAMES)
		{
			_pendingDisplayInterstitial = false;
		}
	}

	public bool PausedByInterstitial
	{
		get { return _pausedByInterstitial; }
	}

	// The game returns form background.
	void OnApplicationPause(bool pause) 
	{
		Debug.Log ("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  OnApplicationPause  GameENGINE  enter  pause="+pause);
		if (pause) {
            // do nothing
		}
		else {
			// Continous the game
			// Insert an advertisment first.
			_pendingDisplayInterstitial = true;
			_pendingDisplayInterstitialIndex = 0;
		}
	}
	
	public void GameClear()
	{
		_gameClearIndex = 0;
		_gameClear = true;
	}

	void Update()
	{
		// Update runs in priority order. The time bonus, stage clear, pending lose and pending
		// victory each return early, so while they run there is no clock check, no board building
		// and no birth queue.
		if (_pendingDisplayInterstitial)
		{
			CheckInterstitial();
		}
		
		// Set when GameFailed ran while cubes were still moving. GameFailed runs once more here,
		// and the flag is cleared afterwards so the wait goes through _pendingGameLose.
		if (_pendingGameStepOver)
		{
			GameFailed();
			_pendingGameStepOver = false;
			return;
		}
		
		// Count the time left into bonus coins, one tick every few frames.
		if (_timeBonus)
		{
			// One bonus unit is counted every _timeBonusFrameGap frames. With step 1, every unit
			// pays one corn. Example: 30 seconds left gives 30 corns over 60 frames. The clock
			// shows the time used, timeLimit*1000 - value*1000 ms.
			_timeFrameIndex++;
			if (_timeFrameIndex % _timeBonusFrameGap == 0)
			{
				if (_timeBonusValue > 0)
				{
					GameClock.GetInstance().UpdateTimeEx(timeLimit * 1000 - _timeBonusValue * 1000, timeLimit);
					if (_timeBonusValue % _timeBonusStep == 0)
					{
						MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CORNS, 100, 2);
						UserManager.GetInstance().AddCorns(1);
					}
					_timeBonusValue--;
				}else {
					_timeBonus = false;
					GameView.GetInstance().NotifyGameClearFinish();
				}
			}
			return;
		}
		
		// The stage is cleared, the cubes fall out one by one.
		if (_gameClear)
		{
			// Cube k in allCubes falls at frame 2k. Frames 0 to 200 reach list indices 0 to 100
			// before the bonus starts.
			if (_gameClearIndex % GAME_CLEAR_GAP == 0 && _gameClearIndex / GAME_CLEAR_GAP < allCubes.Count)
			{
				GameObject cube = allCubes[_gameClearIndex / GAME_CLEAR_GAP] as GameObject;
				GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				gameCube.FallClear();
			}
			_gameClearIndex++;
			if (_gameClearIndex > GAME_CLEAR_FRAME_COUNTS)
			{
				_gameClear = false;
				_timeBonus = true;
				_timeFrameIndex = 0;
			}
			return;
		}
		
		// Shake the game board.
		if (shakeIndex < SHAKE_FRAME)
		{
			shakeIndex++;
			if (shakeIndex == SHAKE_FRAME)
			{
				_gamePanel.transform.localPosition = _orignalPosition;
			}else {
				Vector3 pos = _gamePanel.transform.localPosition;
				_gamePanel.transform.localPosition = new Vector3(pos.x, pos.y - SHAKE_Y_OFFSET, pos.z);
			}
		}
		
		if (_pendingGameLose)
		{
			// In time mode the pending lose only blocks the rest of Update. In step mode, after 60
			// frames it either waits again while cubes still move or shows the step dialog.
			if (!timeMode)
			{
				_pendingFrameCount++;
				if (_pendingFrameCount > GAME_OVER_PENDING_FRAMES)
				{
					_pendingGameLose = false;
					if (HaveMovingCubes())
					{
						GameLosePending();
					}else {
						MessageWindow.GetInstance().ShowStepUp();
					}
				}
			}
			return;
		}
		
		if (_pendingGameVictory)
		{
			_pendingFrameCount++;
			if (_pendingFrameCount > GAME_OVER_PENDING_FRAMES)
			{
				_pendingGameVictory = false;
				GameView.GetInstance().StageVictory();
				_gamePlaying = false;
			}
			return;
		}
		
		if (_gamePause) return;
		
		if (_pendingNChained)
		{
			_pendingNChainedIndex++;
			if (_pendingNChainedIndex > 4)
			{
				_pendingNChained = false;
				CubeAtPosition(_pendingNChainedX, _pendingNChainedY, _pendingNChainedType, _pendingNChainedCube);
			}
		}
		
		// Update the clock and check the time limit.
		if (timeMode && _gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory)
		{
			System.DateTime now = System.DateTime.Now;
			double diff = now.Subtract(_gameStartTime).TotalMilliseconds;
			GameClock.GetInstance().UpdateTime(diff, timeLimit);
			// Example: timeLimit 100 ends play once more than 100000 ms have passed since
			// _gameStartTime.
			if (diff > timeLimit * 1000 && !_pendingGameLose && !_pendingGameVictory)
			{
				_gamePlaying = false;
				_gamePause = true;
				MessageWindow.GetInstance().ShowTimeUp();
			}
		}
		
		// Build the board one row per frame.
		if (InState(GAME_STATE_INIT))
		{
			if (_gameInitFrameIndex % GAME_INIT_FRMAE_GAP == 0)
			{
				// Each pass fills one row of colum cells, starting at the top row (row-1) and
				// moving down. Wall cells get no cube but still advance the index. The index wraps
				// on the row's last cell, so the state turns READY on the last iteration of the
				// bottom row.
				for (int i = 0; i < colum; i++)
				{
					if (!StageManager.GetInstance().BackgroundBlockWall(_gameInitIndexX, _gameInitIndexY))
					{
						int type = GenerateRandomType();
						GameObject cube = UnityEngine.Object.Instantiate(cubePrefab) as GameObject;
						cube.transform.parent = _gamePanel.transform;
						cube.transform.localScale = new Vector3(1, 1, 1);
						cube.transform.localPosition = GetCubePosition(_gameInitIndexX, _gameInitIndexY);
						
						GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
						gameCube.SetGameCoordinate(_gameInitIndexX, _gameInitIndexY);
						gameCube.StartMove(1);
						gameCube.SetCubeType(type);
						if (StageManager.GetInstance().BackgroundBlockChain(_gameInitIndexX, _gameInitIndexY))
						{
							gameCube.EnableChain1();
						}else if (StageManager.GetInstance().BackgroundBlockDChain(_gameInitIndexX, _gameInitIndexY))
						{
							gameCube.EnableChain2();
						}
						allCubes.Add(cube);
					}
					
					_gameInitIndexY++;
					if (_gameInitIndexY >= colum)
					{
						_gameInitIndexY = 0;
						_gameInitIndexX--;
					}
					if (_gameInitIndexX < 0)
					{
						ToState(GAME_STATE_READY);
						if (UserManager.GetInstance().Stage == 1)
						{
							MessageWindow.GetInstance().ShowWarning("Break all the glasses in given time!");
						}
					}
				}
			}
			_gameInitFrameIndex++;
		}
		
		if (birthQueue != null && birthQueue.Count > 0)
		{
			Debug.Log ("birthQueueIndex="+birthQueueIndex);
			birthQueueIndex++;
			birthOneCubeDo((int)birthQueue.Dequeue());
		}
	}
	
	/// <summary>
	/// If cubes are still moving, the step dialog is deferred through the pending flags. Otherwise
	/// it is shown at once and both flags are cleared.
	/// </summary>
	public void GameFailed()
	{
		_pendingGameLose = true;
		_pendingFrameCount = 0;
		_pendingGameStepOver = true;
		if (HaveMovingCubes())
		{
			Debug.Log ("==============================GameFailed  HaveMovingCubes");
			return;
		}
		_pendingGameStepOver = false;
		_pendingGameLose = false;
		Debug.Log ("==============================ShowStepUp");
		MessageWindow.GetInstance().ShowStepUp();
	}
	
	// The back key pauses the game, returns to the main view or quits.
	void OnGUI()
	{
		// In Unity, the Android back key is reported as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			switch (UIManager.GetInstance().CurrentView)
			{
				case VIEW_ID.VIEW_ID_GAME:
					GameView.GetInstance().GamePause();
					break;
				case VIEW_ID.VIEW_ID_LEVEL_UP:
				case VIEW_ID.VIEW_ID_MAIN_WORLD:
				case VIEW_ID.VIEW_ID_STAGE_PANEL_2:
				case VIEW_ID.VIEW_ID_PURCHASE_CORNS:
				case VIEW_ID.VIEW_ID_ABOUT:
					UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
					break;
				case VIEW_ID.VIEW_ID_MAIN_MENU:
					Application.Quit();
					break;
			}
		}
	}
	
	public static GameEngine GetInstance()
	{
		return _instance;
	}
	
	public bool GameTimePlaying()
	{
		return _gamePlaying;
	}
	
	public bool GamePendingEnd()
	{
		return _pendingGameLose || _pendingGameVictory;
	}
	
	/// <summary>
	/// Only the first of a lose or a victory takes effect. Later calls are ignored while either one
	/// is pending.
	/// </summary>
	public void GameLosePending()
	{
		if (_pendingGameLose || _pendingGameVictory) return;
		_pendingFrameCount = 0;
		_pendingGameLose = true;
	}
	
	public void GameVictoryPending()
	{
		if (_pendingGameLose || _pendingGameVictory) return;
		_pendingFrameCount = 0;
		_pendingGameVictory = true;
		_gamePendingV = true;
		System.DateTime now = System.DateTime.Now;
		double diff = now.Subtract(_gameStartTime).TotalMilliseconds;
		// Whole seconds left become the bonus. Example: limit 100 with 63.4 s used gives 37. A
		// value of zero or below ends the bonus on its first tick.
		_timeBonusValue = timeLimit - (int)(diff/1000);
	}
	
	public UIPanel GamePanel
	{
		get { return _gamePanel; }
	}
	
	// Rebuild the whole board.
	public void GameReinit()
	{
		int childCount = _gamePanel.transform.childCount;
		for (int i= 0; i<childCount; i++)
		{
			GameObject cube = _gamePanel.transform.GetChild(i).gameObject;
			if (cube == null) continue;
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			
			if (gameCube != null) 
			{
				gameCube.DestroyMeIm();
			}
		}
		
		if (_cubeBackground != null)
		{
			Destroy(_cubeBackground);
		}
		
		DestroyGameBackground();
		
		_moveCubeX = _moveCubeY = -1;
		ToState(GAME_STATE_INIT);
		GenerateGameBackground();
		InitCubeData();
		InitCubeFocus();
	}

    // The cube is touched.
	public bool NotifyClickCube(int xCo, int yCo, GameObject cube)
	{
		// The press is recorded before the guards, because a drag later uses it as the source
		// cell. This method always returns false.
		_pressedCubeX = xCo;
		_pressedCubeY = yCo;

        // Disable switching while a switching is on-going.
		if (_switching) return false;
		if (ISDestroying(xCo, yCo)) return false;
		
		// Disable switching while some comboes are on-going.
		if (HaveMovingCubes()) return false;
		return false;
	}
	
	// The game play set-back, and display the game stage start words.
	public void GameStart()
	{
		// Stage 1 or lower uses 5 types, stages up to 70 use 6, and later stages use 7.
		if (StageManager.GetInstance().CurrentStage <= 1)
		{
			// at the tutorial stage there are only 5 cube types
			_cubeTypeCount = 5;
		}else if (StageManager.GetInstance().CurrentStage <= 70) {
			_cubeTypeCount = 6;
		}
		else 
		{
			_cubeTypeCount = 7;
		}
		
		// Adjust background according to the phone resolution.
		_background1Panel.transform.localPosition = new Vector3(_backgroundOrigPos.x, _backgroundOrigPos.y + MyUIRoot.GetInstance().UIOffsetY/5f, _backgroundOrigPos.z);
		
		if (StageManager.GetInstance().IsTimePlayMode())
		{
			GameControlPanel.GetInstance().TimeMode();
			timeMode = true;
			stepMode = false;
			timeLimit = StageManager.GetInstance().StageTimeLimit();
		}else 
		{
			GameControlPanel.GetInstance().StepMode();
			timeMode = false;
			stepMode = true;
			StepPanel.GetInstance().InitStep(StageManager.GetInstance().StageStepLimit());
		}
		
		// row must be set before the background and data arrays, which are sized from row and
		// colum.
		row = StageManager.GetInstance().GetStageRow();
		
        _moveCubeX = _moveCubeY = -1;
		
		StageCompletePanel.GetInstance().Show(false);
		ToState(GAME_STATE_INIT);

        // If the game is newly started, mark the start time. Otherwise, pause continues.
        if (!_gamePlaying)
        {
			_gameStartTime = System.DateTime.Now;
        }

        _gamePause = false;
        _pendingGameLose = false;
        _gamePlaying = true;
		_gamePendingV = false;

		// ReInitStageData still runs first. Its return value is replaced by row * colum, which
		// caps cube creation in the birth code.
		_totalCubeNums = StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);
		
		_totalCubeNums = row * colum;
		
		// Build background based on the specific stage.
        GenerateGameBackground();
		
        SkillManager.GetInstance().InitSkill();
        InitCubeData();
		InitCubeFocus();
		
		if (_gameParticle != null)
		{
			_gameParticle.gameObject.active = true;
		}
	}
	
	// This function is deprecated.
	void InitCubeFocus()
	{
	}

    // Reset the board data; the cubes are created row by row in Update().
    void InitCubeData()
    {
        _data = new int[row, colum];
        _cubeData = new GameObject [row, colum];
		
		birthQueue = new Queue ();
		fallingCubes = new ArrayList();
		allCubes = new ArrayList();
		
		_gameInitIndexX = row-1;
		_gameInitIndexY = 0;
		_gameInitFrameIndex = 0;
		
		_pressedCubeX = -1;
		_pressedCubeY = -1;
    }

    // Change list cube state to one of the other states.  Return the state code before the change.
	int ToState(int newState)
	{
		int prevState = _gameState;
		_gameState = newState;
		return prevState;
	}

    // Test if the game is in _gameState
	bool InState(int state)
	{
		return _gameState == state;
	}
	
	// All cubes are born on the top of the board then fall to their designated place, vanish in the mist.
	private void SetBirthPlace(GameObject obj, int xCo, int yCo)
	{
		// (yCo+1)*w - w/2 equals yCo*w + w/2, the same x as GetCubePosition, so the cube only
		// falls straight down.
		obj.transform.localPosition = new Vector3((yCo+1) * tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET, 0);
	}
    
    // Allocate a randam cube type, the type varies from 1 to 7 according to current stage level.
	private int GenerateRandomType()
	{
		// Random.Range with int arguments excludes the maximum, so this returns 1 to
		// _cubeTypeCount. Example: a count of 5 gives 1 to 5.
		return UnityEngine.Random.Range(1, _cubeTypeCount+1);
	}
	
	public int GetMagicFactor()
	{
		// Combo levels 2 to 6 each have their own sound, 7 to 20 share one, and 1 or above 20 play
		// nothing.
		switch (magicFactor)
		{
			case 2:
			 	MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_2, 100, 3);
				break;
			case 3:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_3, 100, 3);
				break;
			case 4:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_4, 100, 3);
				break;
			case 5:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_5, 100, 3);
				break;
			case 6:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_6, 100, 3);
				break;
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_COMBO_7, 100, 3);
				break;
			default:
				break;
		}
		return magicFactor;
	}
	
    // Explode all power gems
	public void ExplodeAllPowerJewels()
	{
		bool exploded = false;
		foreach (UnityEngine.GameObject cube in allCubes) {
			GameCube gameCube = cube.GetComponent (typeof(GameCube)) as GameCube;
			if (gameCube.IsPowerCube () || gameCube.PowerBomb || gameCube.PowerDestroyThisType) {   // currently it's a power gem
				exploded = true;
				gameCube.DestroyMe (1);
			}
		} 
		// Corns are charged only when at least one gem went off.
		if (exploded) {
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MGIC_ORIG, 100, 3);
			UserManager.GetInstance().UseCorns(UserManager.GetInstance().EXPLODE_COST_CORNS);
		}
	}

	// Check and promote jewels cancition, the falling jewel in the upper part also take this job.
	private bool CheckDisappear(int xCo, int yCo)
	{
		bool disappear = false;
		int horizon;
		
		GameCube gameCube;
		int countRight = 0;
		int countLeft = 0;
		
		if (_cubeData[xCo, yCo] == null) return disappear;

        // Count how many cubes in a row with same type.
		horizon = 1;
		for (int i = xCo-1; i >= 0 && IsCubeOfType(i,yCo,_data[xCo, yCo]); i--)
		{
			horizon++;
			countLeft++;
		}
		for (int i = xCo+1; i < row && IsCubeOfType(i,yCo,_data[xCo, yCo]); i++) {horizon++;countRight++;}
		
		int hPower = horizon;
		
		// Count how many cubes in a column with same type.
		horizon = 1;
		for (int i = yCo-1; i >= 0 && IsCubeOfType(xCo,i,_data[xCo, yCo]); i--) horizon++;
		for (int i = yCo+1; i < colum && IsCubeOfType(xCo,i,_data[xCo, yCo]); i++) horizon++;
		
		int vPower = horizon;
		
		int powerType = -1;
		
        // kill row or column or all
		if (hPower >= 3 && vPower >= 3)
		{
			if (hPower+vPower > 6)
			{
				powerType = GameCube.POWER_DESTROY_THIS_TYPE;
			}else 
			{
				powerType = GameCube.POWER_DESTROY_CROSS;
			}
		}else if (hPower > 3) 
		{
			if (hPower > 4)
			{
				powerType = GameCube.POWER_DESTROY_COLUM;
			}else 
			{
				powerType = GameCube.POWER_BOMB;
			}

		}else if (vPower > 3)
		{
			if (vPower > 4)
			{
				powerType = GameCube.POWER_DESTROY_ROW;
			}else 
			{
				powerType = GameCube.POWER_BOMB;
			}
		}
		
        // break a whole row
		if (hPower >= 3)
		{
			bool invoke = false;
			int framesDelay = 0;
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BREAK_GLASS, 100, 2);
			ShakeByCube();
			// magicFactor is reset to 1 by a player switch and raised by each cascade match. A
			// cross found during a cascade raises it twice in one call.
			if (_switching) 
			{
				if (SkillManager.GetInstance().AddTypeEx(_data[xCo, yCo]))
				{
					Debug.Log ("Invoke skill "+_data[xCo, yCo]);
					invoke = true;
				}

				magicFactor = 1;
			}else {
				magicFactor ++;
			}
			
			if (invoke)
			{
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			}

			// Right side to the cube
			for (int i = xCo+countRight; i > xCo; i--)
			{
				if (IsCubeOfType(i,yCo,_data[xCo, yCo]))
				{
					// Wood invokes its skill only once, on the centre cube, not once per cube in
					// the line.
					if (invoke && _data[xCo, yCo] != GAME_CUBE_WOOD)
						InvokeSkillMagic(i,yCo,_data[xCo, yCo]);
					DestroyCube(i, yCo, framesDelay++);
				}else {
					i = 10;
				}
			}
			
			// The centre cube is turned into the power gem instead of being destroyed.
			if (powerType > 0)
			{
				gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				gameCube.ChangeToPowerCube(powerType);
				powerGemFlag = false;
			}
			else 
			{
				DestroyCube(xCo, yCo, framesDelay++);
			}
				
			// Left side to this cube
			for (int i = xCo-1; i >= 0; i--)
			{
				if (IsCubeOfType(i,yCo,_data[xCo, yCo]))
				{
					if (invoke && _data[xCo, yCo] != GAME_CUBE_WOOD)
						InvokeSkillMagic(i,yCo,_data[xCo, yCo]);
					DestroyCube(i, yCo, framesDelay++);
				}else {
					i = -1;
				}
			}

			
			disappear = true;
		}
		
        // Break a whole column.
		if (vPower >= 3)
		{
			bool invoke = false;
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BREAK_GLASS, 100, 2);
			ShakeByCube();
			if (_switching)
			{
				if (SkillManager.GetInstance().AddTypeEx(_data[xCo, yCo]))
				{
					invoke = true;
					Debug.Log ("Invoke skill "+_data[xCo, yCo]);
				}
				magicFactor = 1;
			}else {
				magicFactor ++;
			}

			if (powerType > 0)
			{
				gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				gameCube.ChangeToPowerCube(powerType);
				powerGemFlag = false;
			}
			else 
			{
				DestroyCube(xCo, yCo);
			}
			if (invoke)
			{
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			}

			// to the up
			for (int i = yCo-1; i >= 0; i--)
			{
				if (IsCubeOfType(xCo,i,_data[xCo, yCo]))
				{
					if (invoke && _data[xCo, yCo] != GAME_CUBE_WOOD)
						InvokeSkillMagic(xCo,i,_data[xCo, yCo]);
					DestroyCube(xCo, i);
				}else {
					i = -1;
				}
			}

            // to the bottom
			for (int i = yCo+1; i < colum; i++)
			{
				if (IsCubeOfType(xCo,i,_data[xCo, yCo]))
				{
					if (invoke && _data[xCo, yCo] != GAME_CUBE_WOOD)
						InvokeSkillMagic(xCo,i,_data[xCo, yCo]);
					DestroyCube(xCo, i);
				}else {
					i = 10;
				}
			}
			
			disappear = true;
		}

		return disappear;
	}

	public void InvokePowerGemEx(int xCo, int yCo, int type)
	{
		Debug.Log ("Invoke power type="+type);
		switch (type)
		{
		case GameCube.POWER_BOMB:
			{
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_FIRE, 100, 3);
				GameObject effect = UnityEngine.Object.Instantiate(magicSquarePrefab) as GameObject;
				effect.transform.parent = _gamePanel.transform;
				effect.transform.localScale = new Vector3(1, 1, 1);
				effect.transform.localPosition = GetCubePosition(xCo, yCo);
				// DestroyCube ignores cells outside the board, so a bomb at an edge is fine.
				for (int i = xCo-1; i <= xCo+1; i++)
					for (int j = yCo-1; j <= yCo+1; j++)
					{
						DestroyCube(i, j);
					}
				break;
			}
		case GameCube.POWER_DESTROY_THIS_TYPE:
			{
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_YELLOW, 100, 3);
				int type1 = UnityEngine.Random.Range(1, _cubeTypeCount+1);
				
				GameCube tmpGameCube;
				int count = 0;
				// Destroys at most strikePowerFactor cubes on blank or chain cells, taken in
				// allCubes order.
				foreach (UnityEngine.GameObject cube in allCubes) {
					tmpGameCube = cube.GetComponent (typeof(GameCube)) as GameCube;
					if (tmpGameCube != null) {
						int i = tmpGameCube.GetCOX ();
						int j = tmpGameCube.GetCOY ();
						if (StageManager.GetInstance ().BackgroundBlockBlank (i, j) || StageManager.GetInstance ().BackgroundBlockChain (i, j) || StageManager.GetInstance ().BackgroundBlockDChain (i, j)) {
							tmpGameCube.InvokeStrikeEffect ();
							DestroyCube (i, j);
							count++;
							// We don't have too much power jewels for now.
							if (count >= strikePowerFactor)
								break;
						}
					}
				}
				break;
			}
		case GameCube.POWER_DESTROY_COLUM:
			{
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 3);
				GameObject effect = UnityEngine.Object.Instantiate(magicColumPrefab) as GameObject;
				effect.transform.parent = _gamePanel.transform;
				effect.transform.localScale = new Vector3(1, 1, 1);
				effect.transform.localPosition = GetCubePosition(0, yCo);
				for (int i = 0; i < row; i++)
				{
					DestroyCube(i, yCo);
				}
				
				break;
			}
		case GameCube.POWER_DESTROY_ROW:
			{
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 3);
				GameObject effect = UnityEngine.Object.Instantiate(magicRowPrefab) as GameObject;
				effect.transform.parent = _gamePanel.transform;
				effect.transform.localScale = new Vector3(1, 1, 1);
				effect.transform.localPosition = GetCubePosition(xCo, row/2);
				for (int i = 0; i < colum; i++)
				{
					DestroyCube(xCo, i);
				}
				break;
			}
		case GameCube.POWER_DESTROY_CROSS:
			{
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 3);
				GameObject effect = UnityEngine.Object.Instantiate(magicColumPrefab) as GameObject;
				effect.transform.parent = _gamePanel.transform;
				effect.transform.localScale = new Vector3(1, 1, 1);
				effect.transform.localPosition = GetCubePosition(0, yCo);
				for (int i = 0; i < row; i++)
				{
					DestroyCube(i, yCo);
				}
				effect = UnityEngine.Object.Instantiate(magicRowPrefab) as GameObject;
				effect.transform.parent = _gamePanel.transform;
				effect.transform.localScale = new Vector3(1, 1, 1);
				effect.transform.localPosition = GetCubePosition(xCo, row/2);
				for (int i = 0; i < colum; i++)
				{
					DestroyCube(xCo, i);
				}
				break;
			}
		}
	}
	
	public void InvokeSkillMagic(int xCo, int yCo, int type)
	{
		Debug.Log ("Invoke skill type="+type);
	}
	
	public int GetTimeLeft()
	{
		int timeLeft;
		System.DateTime now = System.DateTime.Now;
		double diff = now.Subtract(_gameStartTime).TotalMilliseconds;
		// Uses the stage limit rather than timeLimit, and never returns less than 0.
		timeLeft = StageManager.GetInstance().StageTimeLimit() - (int)(diff/1000);
		if (timeLeft < 0) timeLeft = 0;
		return timeLeft;
	}
    
    // Add time if player uses coupon.
	public void AddTime(float second)
	{
		int elapsedSeconds;
		System.DateTime now = System.DateTime.Now;
		double diff = now.Subtract(_gameStartTime).TotalMilliseconds;
		elapsedSeconds = (int)(diff/1000);
		// The credit is capped at the seconds already used, so the start time never passes now.
		// Example: 20 s used with 30 s added gives only 20 s back.
		if (second > elapsedSeconds)
		{
			second = elapsedSeconds;
		}
		_gameStartTime = _gameStartTime.AddSeconds(second);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_CLOCK, 100, 3);
	}

	//
	// Notification callbacks from Jewels
	//
	private bool CheckCanMove(int xCo, int yCo)
	{
		if (_pressedCubeX == xCo && _pressedCubeY == yCo) return false;
		// Allows only the four direct neighbours of the pressed cell, one step away.
		if (_pressedCubeX >= 0 && _pressedCubeY >=0 && Mathf.Abs(xCo - _pressedCubeX) + Mathf.Abs(yCo - _pressedCubeY) == 1) return true;

		return false;
	}

    // A game board is identical to an NxN matrix. Array '_data[]' holds the type of all cubes. After two neighboring cubes get switched, ReSwitch() will switch them back.
	private void ReSwitch()
	{
		_switching = true;
		_switchingPass = true;
		_switchingCount = 0;
		
		// With a cell emptied there is nothing to switch back, and the switch is over.
		if (_cubeData[_switchingCube1X, _switchingCube1Y] == null || _cubeData[_switchingCube2X, _switchingCube2Y] == null)
		{
			_switching = false;
			return;
		}
		
		GameCube gameCube = _cubeData[_switchingCube1X, _switchingCube1Y].GetComponent(typeof(GameCube)) as GameCube;  // GetComponent is a function from U3D. U3D is a component oriented development enviroment.
		gameCube.SetGameCoordinate(_switchingCube2X, _switchingCube2Y);
		gameCube.StartMove(1);
		_data[_switchingCube1X, _switchingCube1Y] = GAME_CUBE_SWITCHING;
		
		gameCube = _cubeData[_switchingCube2X, _switchingCube2Y].GetComponent(typeof(GameCube)) as GameCube;
		gameCube.SetGameCoordinate(_switchingCube1X, _switchingCube1Y);
		gameCube.StartMove(1);
		_data[_switchingCube2X, _switchingCube2Y] = GAME_CUBE_SWITCHING;
        
		ComboManager.GetInstance().Wrong();
	}
    
    // Switch the cube at the location (xCo, yCo) and the last clicked cube '_pressedCube'
	private void Switch(int xCo, int yCo)
	{
		if (_cubeData[_pressedCubeX, _pressedCubeY] == null || _cubeData[xCo, yCo] == null) 
		{
			Debug.Log ("Switch   one null");
			return;
		}
		_switching = true;
		_switchingPass = false;
        
		_switchingCube1X = _pressedCubeX;
		_switchingCube1Y = _pressedCubeY;
		_switchingCube2X = xCo;
		_switchingCube2Y = yCo;
		_switchingCount = 0;

        // Switch
		GameCube gameCube = _cubeData[_pressedCubeX, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube; // GetComponent is a function from U3D. U3D is a component oriented development enviroment.
		gameCube.SetGameCoordinate(xCo, yCo);
		gameCube.StartMove(1.2f);
		_data[_pressedCubeX, _pressedCubeY] = GAME_CUBE_SWITCHING;
		
		gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		gameCube.SetGameCoordinate(_pressedCubeX, _pressedCubeY);
		gameCube.StartMove(1);
		_data[xCo, yCo] = GAME_CUBE_SWITCHING;
		
	}

	private void DestroyCube(int xCo, int yCo, int delayFrames=0)
	{
		// Callers may pass cells off the board. An empty blank cell turns gold instead.
		if (xCo < 0 || xCo >= row) return;
		if (yCo < 0 || yCo >= colum) return;
		

        // There is no cube in this cell.
		if (_cubeData[xCo, yCo] == null)
		{
			if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
			{
				StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
			}
			return;
		}
		
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		gameCube.DestroyMe(delayFrames);
	}
	
	/// <summary>
	/// Moving cubes and power gems never count toward a line.
	/// </summary>
	private bool IsCubeOfType(int xCo, int yCo, int type)
	{
		if (xCo < 0 || xCo >= row) return false;
		if (yCo < 0 || yCo >= colum) return false;

		if (_cubeData[xCo, yCo] == null) return false;
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (gameCube.IsMoving()) return false;
		if (gameCube.IsPowerCube()) return false;
		return _data[xCo, yCo] == type;
	}
	
	private void DestroyGameBackground()
	{
		int childCount = _backgroundPanel.transform.childCount;
		for (int i= 0; i<childCount; i++)
		{
			// Object.Destroy takes effect at the end of the frame, so childCount and the child
			// indices stay valid while this loop runs.
			UnityEngine.Object.Destroy(_backgroundPanel.transform.GetChild(i).gameObject);
		}

        if (_background1Panel != null)
        {
            _background1Panel.gameObject.active = false;
        }
	}
	
	public int GetCubeType(int x, int y)
	{
		return _data[x, y];
	}
	
	private void GenerateGameBackground()
	{
		// Turn on the fileld layer background.
        if (_background1Panel != null)
        {
            _background1Panel.gameObject.active = true;
        }
		
		_backgroundBlock = new GameObject[row, colum]; 
		
		for (int i=0; i<row; i++)
		{
			for (int j=0; j<colum; j++)
			{
				
				GameObject cube;
				if (testCube)
				{
				GameObject cubeTest = UnityEngine.Object.Instantiate(cubeTestPrefab) as GameObject;
				cubeTest.transform.parent = _backgroundPanel.transform;
				cubeTest.transform.localScale = new Vector3(48, 48, 1);
				cubeTest.transform.localPosition = new Vector3(j*tileWidth, i*tileHeight, -4);
				CubeTestScript cubetest = cubeTest.GetComponent(typeof(CubeTestScript)) as CubeTestScript;
				cubetest.SetCoordinates(i, j);
				}
				cube = UnityEngine.Object.Instantiate(cubeBackgroundPrefab) as GameObject;
				_backgroundBlock[i,j] = cube;
				cube.transform.parent = _backgroundPanel.transform;
				cube.transform.localScale = new Vector3(tileWidth, tileHeight, 1);
				// Background tiles sit at cell corners at z 1, behind cubes at z -0.5.
				cube.transform.localPosition = new Vector3(j*tileWidth, i*tileHeight, 1);
				
				UISprite sprite = cube.GetComponent(typeof(UISprite)) as UISprite;
				if (StageManager.GetInstance().BackgroundBlockWall(i, j))
				{
					sprite.spriteName = "cubeWall";
					sprite.alpha = 1f;
				}else if (StageManager.GetInstance().BackgroundBlockGold(i, j))
				{
					sprite.spriteName = "cubeBackground3";
					sprite.alpha = 1f;
				}else if (StageManager.GetInstance().BackgroundBlockBlank(i, j))
				{
					sprite.spriteName = "cubeBackground";
					sprite.alpha = 1f;
				} else {
					sprite.spriteName = "cubeBackground";
					sprite.alpha = 1f;
				}
				sprite.depth = -1;
			}
		}
	}
	
	/// <summary>
	/// x is the row and maps to screen y, y is the column and maps to screen x. Example: tileWidth
	/// 45 and cell (2,3) give (157.5, 112.5, -0.5).
	/// </summary>
	public Vector3 GetCubePosition(int x, int y)
	{
		return new Vector3(y * tileWidth + tileWidth/2, x * tileHeight + tileHeight/2, -0.5f);
	}
	
	public float GetCubeMoveSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	public float GetCubeFallSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	private void FixColum(int col)
	{
		GameCube gameCube;
        {
		GameObject redundantCube=null;
		bool[] record = new bool[row];
		for (int i = 0; i < row; i++)
		{
			record[i] = false;
		}
		// The first cube found for a row claims it. A later cube with the same row is moved to the
		// lowest unclaimed row. If there are several duplicates, only the last one found is moved.
		foreach (GameObject cube in allCubes)  {  // foreach is also a structure of C#.
			gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (gameCube.GetCOY() == col)
			{
				if (record[gameCube.GetCOX()])
				{
					redundantCube = cube;
				}else {
					record[gameCube.GetCOX()] = true;
					_data[gameCube.GetCOX(), col] = gameCube.GetCubeType();
					_cubeData[gameCube.GetCOX(), col] = cube;
				}
			}
		}
		
		if (redundantCube != null)
		{
			int canUse;
			for (canUse = 0; canUse < row; canUse++)
			{
				if (record[canUse] == false)
				{
					break;
				}
			}
			gameCube = redundantCube.GetComponent(typeof(GameCube)) as GameCube;
			gameCube.SetGameCoordinate(canUse, col);
			gameCube.StartMove();
		}
		}
	}
	
	private bool CubeChain(int xCo, int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockChain(xCo, yCo) && _cubeData[xCo, yCo] != null;
	}
	
	private bool CubeDChain(int xCo, int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo) && _cubeData[xCo, yCo] != null;
	}
	
	public void CubeAtPosition(int xCo, int yCo, int type, GameObject cube)
	{
		_data[xCo, yCo] = type;
		_cubeData[xCo, yCo] = cube;
		
		// A cube reported with GAME_CUBE_SWITCHING that is not one of the two switch cubes has
		// landed on a cell that is mid-switch. It is sent one level lower and nothing else runs.
		if (_data[xCo, yCo] == GAME_CUBE_SWITCHING)
		{
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (!((gameCube.GetCOX() == _switchingCube1X &&  gameCube.GetCOY() == _switchingCube1Y)
				|| (gameCube.GetCOX() == _switchingCube2X &&  gameCube.GetCOY() == _switchingCube2Y)))
			{
				gameCube.FallOneLevel();
                Debug.Log("KKKKKKKKKKKKKKKKKKKKKKKKKKKK at position fall one level");
				return;
			}
		}else {
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			// A normal cube landing on a switch cell can leave two objects claiming one row of
			// this column, so the column is rebuilt from allCubes.
			if ((gameCube.GetCOX() == _switchingCube1X &&  gameCube.GetCOY() == _switchingCube1Y)
				|| (gameCube.GetCOX() == _switchingCube2X &&  gameCube.GetCOY() == _switchingCube2Y))
			{
				FixColum(yCo);
			}
		}
		
		GameCube currentCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		int lastX = currentCube.GetPrevX();
		int lastY = currentCube.GetPrevY();
		
		// powerGemFlag is set by a player drag and cleared when CheckDisappear makes a power gem.
		// A gem the player moves onto a switch cell therefore goes off at once and uses a step. A
		// gem that was just created does not.
		if (powerGemFlag && currentCube.IsPowerCube()) {
			if ( (xCo == _switchingCube1X && yCo == _switchingCube1Y)
			|| (xCo == _switchingCube2X && yCo == _switchingCube2Y)) {
				// Power jewel produced by a player, so invoke it
				Debug.Log ("Invoke power");
				currentCube.DestroyMe (0);
				_switching = false;
				StepPanel.GetInstance ().NextStep ();
				return;
			}
			
		}

        // Break down by a combo. The last cell is empty.
		if (lastX >= 0 && lastY >= 0 && _cubeData[lastX, lastY] != null)
		{
			currentCube = _cubeData[lastX, lastY].GetComponent(typeof(GameCube)) as GameCube;
			if (lastX != currentCube.GetPrevX() || lastY != currentCube.GetPrevY())
			{
				_cubeData[lastX, lastY] = null;
			}
		}
		
		// This arrival handler runs for every cube that lands, whether it was switched, fell or
		// was dragged, so it also drives cascades.
		bool disappear =  CheckDisappear(xCo, yCo);
		
        // Do we have a comb? Let's post-process this comb.
		if (_switching)
		{
            // A jewel move to the next cell, decrease one step and mark the flag.
			if ( (xCo == _switchingCube1X && yCo == _switchingCube1Y)
				|| (xCo == _switchingCube2X && yCo == _switchingCube2Y))
			{
				if (disappear)
				{
					_switchingPass = true;
					ComboManager.GetInstance().Right();
					StepPanel.GetInstance().NextStep();
				}
				
				_switchingCount ++;
				
                // CubeAtOsition() is also called by the falling jewels on the upper part. 
                // We need count the second time that CubeAtPosition() is called, to show the jewel is arrived at the target cell from '_pressedCube', or return to '_pressedCube', same to the source location as '_pressedCube'.
				if (_switchingCount >= 2)
				{
					if (_switchingPass)
					{
						_switching = false;

					}else {
                        // No crush cased by this position, the switching should be reverted.
						ReSwitch();
					}
				}
			}
		}

		
        // A moved cube landed above empty cells, let it fall down.
		if (!disappear 
		    && xCo == _moveCubeX && yCo == _moveCubeY
		    && xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockChain(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1, yCo)
		    && _data[xCo-1, yCo] == GAME_CUBE_NONE)
		{
			int fallLevels = 0;
			for (int i = xCo-1; i >= 0; i--)
			{
				if (_data[i,yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo) && !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)) 
				{
					fallLevels++;
				}else {
					break;
				}
			}
			
			currentCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			currentCube.FallNLevel(fallLevels);
			
			_data[xCo, yCo] = GAME_CUBE_NONE;
			FallNLevel(xCo, yCo, fallLevels);
            Debug.Log("CubeAtPosition fall N level  1");

			_moveCubeX = _moveCubeY = -1;
			return;
		}
        
		RemoveFalling(cube);
		
		// Rebuild the board if no cubes can switch to each other any more.
		
		if (!CheckIfCanSwitch()) 
		{
			Debug.Log ("There is no swich you can do. Should restart this game!!!");
			GameReinit(); // reorganize the game board
		}
	}
	
	private bool CheckIfCanWitchSingle(int xCo, int yCo, int type)
	{
		bool can = false;
		if (xCo < 0 || xCo >= row) return can;
		if (yCo < 0 || yCo >= colum) return can;

		// check column
		int horizon = 1;
		for (int i = xCo-1; i >= 0 && IsCubeOfType(i,yCo,type); i--)
			horizon++;
		for (int i = xCo+1; i < row && IsCubeOfType(i,yCo,type); i++)
			horizon++;
		if (horizon >= 3) can = true;

		// Check a row.
		horizon = 1;
		for (int i = yCo-1; i >= 0 && IsCubeOfType(xCo, i, type); i--)
			horizon++;
		for (int i = yCo+1; i < colum && IsCubeOfType(xCo, i, type); i++)
			horizon++;

		if (horizon >= 3) can = true;
		
		return can;
	}
	
	private bool HaveMovingCubes()
	{
		GameCube gameCube;
		foreach (UnityEngine.GameObject cube in allCubes) {
			gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (gameCube.IsMoving() || gameCube.IsDestroying() || gameCube.IsFalling())
			{
				return true;
			}
		}
		return false;
	}
	
	private void StoreHint(int x, int y, int direction)
	{
		hintX = x;
		hintY = y;
		hintDirection = direction;
	}
	
	/// <summary>
	/// Returns true while a switch is running or any cube is moving. Only a settled board can
	/// report "no move", so GameReinit in CubeAtPosition never fires mid-cascade. A hint is stored
	/// for the first valid move found.
	/// </summary>
	private bool CheckIfCanSwitch()
	{
		if (_switching == true)
		{
            // There is a function to avoid a player switch a movable jewel before all jewels become steady. 
			// while a switch is in progress, just pass this directly
			return true;
		}
		
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < colum; j++)
			{
				if (HaveMovingCubes())
				{
					return true;
				}
				
                // Skip the cell for: Red color wall,  purple chain, dark-blue chain and cell (empty, no cube).
				if (StageManager.GetInstance().BackgroundBlockChain(i,j) || StageManager.GetInstance().BackgroundBlockDChain(i,j) || StageManager.GetInstance().BackgroundBlockWall(i,j)) continue;
				// While the board is still being built, empty cells are tested too.
				if (!InState(GAME_STATE_INIT) && _data[i,j] == GAME_CUBE_NONE)
				{
					continue;
				}
				

                // Test a switch comb.
				// --check the cell below; --2 cases
				int type = _data[i,j];
				// Each neighbour's type is written into cell (i,j) for a moment, so the line
				// counted around the neighbour sees the swapped board and does not count the
				// original cube twice. _data[i,j] is restored before every return.
				if (i >= 1)
				{
					_data[i,j] = _data[i-1,j];
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(i-1,j) && !StageManager.GetInstance().BackgroundBlockDChain(i-1,j) && !StageManager.GetInstance().BackgroundBlockWall(i-1,j) && CheckIfCanWitchSingle(i-1, j, type))
				{
					_data[i,j] = type;
					
					StoreHint(i, j, HINT_DRECTION_DOWN);
					return true;
				} else if (i >= 1 && _data[i-1, j] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i-1,j)) {
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_DOWN);
					return true;
				}
				_data[i,j] = type;
				
				// -- check the cell above
				if (i < row-1)
				{
					_data[i,j] = _data[i+1,j];
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(i+1,j) && !StageManager.GetInstance().BackgroundBlockDChain(i+1,j) && !StageManager.GetInstance().BackgroundBlockWall(i+1,j) && CheckIfCanWitchSingle(i+1, j, type))
				{
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_UP);
					return true;
				} 
				_data[i,j] = type;
				
				// -- check the left cell
				if (j >= 1)
				{
					_data[i, j] = _data[i, j-1];
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(i,j-1) && !StageManager.GetInstance().BackgroundBlockDChain(i,j-1) && !StageManager.GetInstance().BackgroundBlockWall(i,j-1) && CheckIfCanWitchSingle(i, j-1, type))
				{
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_LEFT);
					return true;
				}else if (j >= 1 && _data[i, j-1] == GAME_CUBE_NONE&& !StageManager.GetInstance().BackgroundBlockWall(i,j-1)) {
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_LEFT);
					return true;
				}
				_data[i,j] = type;
				
				// -- check the right cell
				if (j < colum-1)
				{
					_data[i,j] = _data[i,j+1];
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(i,j+1) && !StageManager.GetInstance().BackgroundBlockDChain(i,j+1) && !StageManager.GetInstance().BackgroundBlockWall(i,j+1) && CheckIfCanWitchSingle(i, j+1, type))
				{
					Debug.Log ("CheckIfCanSwitch 7  i="+i+",j="+j+" - 4");
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_RIGHT);
					return true;
				}else if (j < colum-1 && _data[i, j+1] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i,j+1)) {
					Debug.Log ("CheckIfCanSwitch 8  i="+i+",j="+j+" - 4");
					_data[i,j] = type;
					StoreHint(i, j, HINT_DRECTION_RIGHT);
					return true;
				}
				_data[i,j] = type;

			}
		}
		
		return false;
	}
	
	private void DebugColum(int c)
	{
		for (int i = 0; i < row; i++)
		{
			Debug.Log("_data["+i+","+c+"]="+_data[i,c]);
			Debug.Log("_cubeData["+i+","+c+"]="+_cubeData[i,c]);
		}
	}
	
	public void NotifyCubeNChainedByChui(int xCo, int yCo, int type, GameObject cube)
	{
		// While the board is busy, a cube above an empty plain cell drops. When the board is idle,
		// the arrival is handled as a moved cube.
		if (HaveMovingCubes())
		{
			if (xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockChain(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1, yCo)
			    && _data[xCo-1, yCo] == GAME_CUBE_NONE)
			{
				int fallLevels = 0;
				for (int i = xCo-1; i >= 0; i--)
				{
					if (_data[i,yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo) && !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)) 
					{
						fallLevels++;
					}else {
						break;
					}
				}
				
				GameCube currentCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				currentCube.FallNLevel(fallLevels);
				Debug.Log("NotifyCubeNChained  fall n level  2   N=" + fallLevels + ",[" + xCo + "," + yCo + "]");

				_data[xCo, yCo] = GAME_CUBE_NONE;
				FallNLevel(xCo, yCo, fallLevels);
			}
		}else {
			_moveCubeX = xCo;
			_moveCubeY = yCo;
			CubeAtPosition(xCo, yCo, type, cube);
		}
	}

	public void NotifyCubeNChainedEx(int xCo, int yCo, int type, GameObject cube)
	{

	}

	public void NotifyCubeNChained(int xCo, int yCo, int type, GameObject cube)
	{
        Debug.Log("NotifyCubeNChained   enter");
		if (HaveMovingCubes())
		{
            if (xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo - 1, yCo) && !StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(xCo - 1, yCo)
                && _data[xCo - 1, yCo] == GAME_CUBE_NONE)
            {
                int fallLevels = 0;
                for (int i = xCo - 1; i >= 0; i--)
                {
                    if (_data[i, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo) && !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
                    {
                        fallLevels++;
                    }
                    else
                    {
                        break;
                    }
                }

                GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
                gameCube.FallNLevel(fallLevels);
                Debug.Log("NotifyCubeNChained  fall n level  2   N=" + fallLevels + ",[" + xCo + "," + yCo + "]");

                _data[xCo, yCo] = GAME_CUBE_NONE;
                FallNLevel(xCo, yCo, fallLevels);

                return;
            }
            else
            {
                // The board is busy but nothing is below the cube, so it is asked to check again
                // later.
                GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
                gameCube.NChainedCheckDelay();
            }
            
			
		}else {
			CubeAtPosition(xCo, yCo, type, cube);
		}
	}
	
	public void NotifyCubeDragged(int xCo, int yCo, int direction, GameObject cube)
	{
		int newX = _pressedCubeX;
		int newY = _pressedCubeY;
		
		if (_pendingGameLose || _pendingGameVictory || _gamePendingV)
		{
			return;
		}
		if (MessageWindow.GetInstance().DialogOn)
		{
			return;
		}
		if (HaveMovingCubes())
		{
			return;
		}
		if (ISDestroying(xCo, yCo))
		{
			return;
		}
		
        // A chained cube can't be moved.
		if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo))
		{
			return;
		}
		if (StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo))
		{
			return;
		}
		
		if (_switching)
		{
		    // while switching, just pass this directly
			return;
		}
		
        // Understand the slide direction.
		switch (direction)
		{
			// x grows upward on screen (see GetCubePosition), so DOWN lowers x and UP raises it.
			case GameCube.TOUCH_DIRECTION_NONE:
				return;
			case GameCube.TOUCH_DIRECTION_LEFT:
				newY = _pressedCubeY - 1;
				break;
			case GameCube.TOUCH_DIRECTION_RIGHT:
				newY= _pressedCubeY + 1;
				break;
			case GameCube.TOUCH_DIRECTION_DOWN:
				newX= _pressedCubeX - 1;
				break;
			case GameCube.TOUCH_DIRECTION_UP:
				newX= _pressedCubeX + 1;
				break;
		}
		
        // Leaving the boundary, do nothing
		if (newX < 0 || newX >= row) return;
		if (newY < 0 || newY >= colum) return;

        // Slide to an empty cell.
		if (_data[newX, newY] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(newX, newY) && !HaveMovingCubes())
		{
		    // Move this cube
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			gameCube.SetGameCoordinate(newX, newY);
			gameCube.StartMove(1);
			_data[xCo, yCo] = GAME_CUBE_NONE;
			_cubeData[xCo, yCo] = null;
			
			// Recorded so that, if a power gem lands here, CubeAtPosition treats it as a
			// player-made arrival.
			_switchingCube1X = xCo;
			_switchingCube1Y = yCo;
			
			powerGemFlag = true;
			
			// A cube moved up leaves an empty cell right below it. Its own arrival in
			// CubeAtPosition then drops it back, so no column fall is started for that case.
			if (direction != GameCube.TOUCH_DIRECTION_UP)
			{
				if (_data[xCo, yCo] == GAME_CUBE_DESTROYING)
				{
					_data[xCo, yCo] = GAME_CUBE_NONE;
				}

                // The emply cell will be filled with a fresh born jewel in the upper part.
				FallOneLevel(xCo, yCo);
			}
			_moveCubeFlag = true;
			_moveCubeX = newX;
			_moveCubeY = newY;
			return;
		}
		
        // Ignore cells that are being switched or destroyed.
		if (_data[newX, newY] < 0)
		{
			return;
		}

        // Empty cell?
		if (_cubeData[newX, newY] == null)
		{
			return;
		}

        // The dragged one is in chain, ignore this operation.
		if (StageManager.GetInstance().BackgroundBlockChain(newX, newY))
		{
			return;
		}
		if (StageManager.GetInstance().BackgroundBlockDChain(newX, newY))
		{
			return;
		}
		
		GameCube newGameCube = _cubeData[newX, newY].GetComponent(typeof(GameCube)) as GameCube;
		if (newGameCube.IsMoving() || newGameCube.IsFalling() || newGameCube.IsDestroying()) return;
		

		
        // Switch two cells.
		GameCube currentCube = cube.GetComponent(typeof(GameCube)) as GameCube;
		
		// The dragged cube is stored again at its own cell, so Switch finds both objects in
		// _cubeData.
		_data[xCo, yCo] = currentCube.GetCubeType();
		_cubeData[xCo, yCo] = cube;
		
		if (ISDestroying(newX, newY))
		{
			return;
		}
		_draggedCubeX = xCo;
		_draggedCubeY = yCo;
		
        powerGemFlag = true;
		Switch(newX, newY);
	}
    
    // The jewel is destroyed, set the entry flag
	public void NotifyCubeDestroyed(int xCo, int yCo, GameObject cube, int lastX, int lastY)
	{
		// The gold mark uses the cube's last cell, which can differ from (xCo, yCo).
		_data[xCo, yCo] = GAME_CUBE_NONE;
		
		StageManager.GetInstance().SetBackgroundGold(lastX, lastY);
		
		if (_backgroundBlock[lastX, lastY] != null)
		{
			UISprite sprite = _backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName = "cubeBackground3";
			sprite.alpha = 1f;
			sprite.MarkAsChanged();
		}
		
		allCubes.Remove(cube);
		FallOneLevel(xCo, yCo);
	}
	
	private void UpdateCubeObject(int xCo, int yCo)
	{
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (cube.IsFalling())
			{
				return;
			}
			if (xCo != cube.GetCOX() || yCo != cube.GetCOY())
			{
				_cubeData[xCo, yCo] = null;
			}	
		}

	}
	
	public void NotifyFalling(int xCo, int yCo, GameObject cube)
	{
		// Falling cubes can report cells off the board.
		if (xCo < 0 || xCo >= row) return;
		if (yCo < 0 || yCo >= colum) return;
		_cubeData[xCo, yCo] = null;
	}
	
	public void NotifyDestroying(int xCo, int yCo, GameObject cube)
	{
		_data[xCo, yCo] = GAME_CUBE_DESTROYING;
	}

	/// <summary>
	/// Cubes queued here are created one per frame by Update.
	/// </summary>
	private void birthOneCube(int colum)
	{
        // birth a cube at queue
        birthQueue.Enqueue(colum);
	}
	
	private void birthOneCubeDo(int colum)
	{
		int count = 0;
		// Counts the wall or chain cells at the top of the column. The new cube targets the first
		// free cell below them. Example: row 9 with the top two cells blocked gives target x = 6.
		for (int j = row-1; j >= 0; j--)
		{
			if (StageManager.GetInstance().BackgroundBlockWall(j, colum)
			    || StageManager.GetInstance().BackgroundBlockChain(j, colum)
			    || StageManager.GetInstance().BackgroundBlockDChain(j, colum))
			{
			    count++;
			}else {
				break;
			}
		}
		if (allCubes.Count < row * colum + StageManager.GetInstance().WallBlockNum)
		{
			int type;
				type = GenerateRandomType();
			if (allCubes.Count < _totalCubeNums)
			{
				GameObject cube = UnityEngine.Object.Instantiate(cubePrefab) as GameObject;
				cube.transform.parent = _gamePanel.transform;
				cube.transform.localScale = new Vector3(1, 1, 1);
				// Each cube already falling raises the spawn point by one tile, so cubes spawned
				// together start stacked. Example: two falling with tileWidth 45 gives y = 800 +
				// 90 = 890.
				cube.transform.localPosition = new Vector3((colum+1) * tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);
			
                GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				Debug.Log ("Birth one cube fall N levels N="+count);
				gameCube.SetGameCoordinate(row-1-count, colum);
				gameCube.StartMove();
				gameCube.SetCubeType(type);
			
				AddFalling(cube);
				
				allCubes.Add(cube);
            }
		}
	}
	
	private void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}
	
	private void RemoveFalling(GameObject obj)
	{
		if (fallingCubes.Contains(obj))
		{
			fallingCubes.Remove(obj);
		}

	}
	
	public void FallNLevel(int xCo, int yCo, int N)
	{
		
		bool wall = false;
		bool wallC = false;
		int wallPos = 0;
		Debug.Log ("FallOneLevel  enter  [x="+xCo+",y="+yCo+"]");
		// Scans upward from xCo. wallPos is the first wall or chain cell. wallC becomes true when
		// a free cell lies above that blocked run.
		for (int i = xCo; i < row; i++)
		{
			
			if (wall == true)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) 
				    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
					|| StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
				{
					continue;
				}else {
					wallC = true;
				}
			} else if (StageManager.GetInstance().BackgroundBlockWall(i, yCo )
			           || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
			    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
			{
				wall = true;
				wallPos = i;
			}
			
			
		}
		
		foreach (UnityEngine.GameObject cube in allCubes) 
		{
			GameCube currentCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (currentCube.GetCOY() == yCo && currentCube.GetCOX() > xCo)
            {
				if ((StageManager.GetInstance().BackgroundBlockChain(currentCube.GetCOX(), currentCube.GetCOY()) 
				    || StageManager.GetInstance().BackgroundBlockDChain(currentCube.GetCOX(), currentCube.GetCOY())) && fixHole)
				{
					continue;
				}
				// Without fixHole, only cubes between xCo and the first blocked cell fall. Cubes
				// above a wall or chain stay where they are.
				if (wall && !fixHole) {
					if (currentCube.GetCOX() <= wallPos && !StageManager.GetInstance().BackgroundBlockChain(currentCube.GetCOX(), currentCube.GetCOY())
				    && !StageManager.GetInstance().BackgroundBlockDChain(currentCube.GetCOX(), currentCube.GetCOY()))
					{
						_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
						
						currentCube.FallNLevel(N);
						Debug.Log ("FallNLevel  [x="+xCo+",y="+yCo+"]    DO");
					}
				} else
				{
					_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
					// With fixHole, a cube falling onto wall or chained cells directly below it
					// adds their number to its drop, so it passes through them.
					if (fixHole)
					{
						int count = 0;
						for (int i = currentCube.GetCOX()-1; i >= 0; i--) {
							if (StageManager.GetInstance().BackgroundBlockWall (i, yCo) || CubeChain (i, yCo) || CubeDChain (i, yCo)) {
								count++;
							} else {
								break;
							}
						}
						if (count > 0)
						{
							currentCube.FallNLevel (N + count);
						}else 
						{
							currentCube.FallNLevel (N);
						}
					}else 
					{
						_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
						currentCube.FallNLevel(N);
						Debug.Log ("FallNLevel  [x="+xCo+",y="+yCo+"]    DO");
					}
					
				}
				
                
			}
		}
		
        // this fall will make the place for a new-born jewel
		if (!wallC || fixHole)
		{
			int count = 0;
			for (int j = row-1; j >= 0; j--)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(j, yCo)
			    || StageManager.GetInstance().BackgroundBlockChain(j, yCo)
			    || StageManager.GetInstance().BackgroundBlockDChain(j, yCo))
				{
				    count++;
				}else {
					break;
				}
			}
			for (int i = 0; i < N; i++)
			{
			// New cubes are capped both by the board plus wall count and by _totalCubeNums.
			if (allCubes.Count < row * colum + StageManager.GetInstance().WallBlockNum)
			{
				int type;
					type = GenerateRandomType();
				if (allCubes.Count < _totalCubeNums)
				{
					GameObject cube = UnityEngine.Object.Instantiate(cubePrefab) as GameObject;
					cube.transform.parent = _gamePanel.transform;
					cube.transform.localScale = new Vector3(1, 1, 1);
					cube.transform.localPosition = new Vector3((yCo+1) * tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);
				
					GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				// The N new cubes fill the top N free cells, lowest first. Example: row 9, count
				// 0, N 3 gives targets 6, 7 and 8 for i = 0, 1 and 2.
				gameCube.SetGameCoordinate(row-1-count-(N-i-1), yCo);
				gameCube.StartMove();
					Debug.Log ("NotifyCubeNChained  fall n Level birth a cube,["+(row-1-count-(N-i-1))+","+yCo+"]");
				gameCube.SetCubeType(type);
				
				AddFalling(cube);
					
				allCubes.Add(cube);
				}
			}
			}
		}
	}

	public void FallOneLevel(int xCo, int yCo)
	{
		bool wall = false;
		bool wallC = false;
		int wallPos = 0;
		for (int i = xCo; i < row; i++)
		{
			if (wall == true)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) 
				    || StageManager.GetInstance().BackgroundBlockChain(i, yCo)
					|| StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
				{
					continue;
				}else {
					wallC = true;
				}
			} else if (StageManager.GetInstance().BackgroundBlockWall(i, yCo)
				|| StageManager.GetInstance().BackgroundBlockChain(i, yCo)
			    || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
			{
				wall = true;
				wallPos = i;
			}
			
			
		}
		
		foreach (UnityEngine.GameObject cube in allCubes) 
		{
			GameCube currentCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (currentCube.GetCOY() == yCo && currentCube.GetCOX() > xCo)
            {
				if ((StageManager.GetInstance().BackgroundBlockChain(currentCube.GetCOX(), currentCube.GetCOY()) 
				    || StageManager.GetInstance().BackgroundBlockDChain(currentCube.GetCOX(), currentCube.GetCOY())) && fixHole)
				{
					continue;
				}
				if (wall && !fixHole) {
					if (currentCube.GetCOX() <= wallPos && !StageManager.GetInstance().BackgroundBlockChain(currentCube.GetCOX(), currentCube.GetCOY())
				    && !StageManager.GetInstance().BackgroundBlockDChain(currentCube.GetCOX(), currentCube.GetCOY()))
					{
						_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
						
						currentCube.FallOneLevel();
                        Debug.Log("FallOneLevel  [x="+xCo+",y="+yCo+"]    DO wallPos = "+wallPos);
					}
				} else if (fixHole)
				{
					_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
					int count = 0;
					for (int i = currentCube.GetCOX()-1; i >= 0; i--)
					{
						if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || CubeChain(i, yCo) || CubeDChain(i, yCo))
						{
							count ++;
						}
						else {
							break;
						}
					}
					// Example: one wall cell directly below the cube gives count 1, so it falls 2
					// levels to pass it.
					if (count > 0)
					{
						currentCube.FallNLevel(count+1);
					}else 
					{
						currentCube.FallOneLevel();
					}
				}else 
				{
					_data[currentCube.GetCOX(), currentCube.GetCOY()] = GAME_CUBE_NONE;
					currentCube.FallOneLevel();
				}
            }
		}
		
		// if no falling list to add to
		if (!wallC || fixHole)
		{
			int count = 0;
			for (int j = row-1; j >= 0; j--)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(j, yCo)
			    || CubeChain(j, yCo)
			    || CubeDChain(j, yCo))
				{
				    count++;
				}else {
					break;
				}
			}
			if (allCubes.Count < row * colum + StageManager.GetInstance().WallBlockNum)
			{
				int type;
					type = GenerateRandomType();
				if (allCubes.Count < _totalCubeNums)
				{
				GameObject cube = UnityEngine.Object.Instantiate(cubePrefab) as GameObject;
				cube.transform.parent = _gamePanel.transform;
				cube.transform.localScale = new Vector3(1, 1, 1);
				cube.transform.localPosition = new Vector3((yCo+1) * tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + fallingCubes.Count * tileWidth, 0);
			
                GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				gameCube.SetGameCoordinate(row-1-count, yCo);
				gameCube.StartMove();
				gameCube.SetCubeType(type);
				
				AddFalling(cube);
					
				allCubes.Add(cube);
				}
				}
		}
	}

	public void Hint()
	{
        GameHint.GetInstance().Show(hintX, hintY, hintDirection);
	}
	
	public bool ISStatic(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row) return false;
		if (yCo < 0 || yCo >= colum) return false;
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (!gameCube.IsMoving()) return true;
		}
		return false;
	}
	public bool ISDestroying(int xCo, int yCo)
	{
		// Also true when _data marks the cell as destroying and no object is stored there.
		if (xCo < 0 || xCo >= row) return false;
		if (yCo < 0 || yCo >= colum) return false;
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (gameCube.IsDestroying()) return true;
		}
		return _data[xCo, yCo] == GAME_CUBE_DESTROYING;
	}

    // Pause the game, the member '_gameStartTime' shows the durantion of this game.
	public void GamePause()
	{
		_gamePause = true;
		if (timeMode)
		{
			backupPauseTime = System.DateTime.Now;
		}
	}

    // Continous play the pause game, exclude the pause_duration from '_gameStartTime'.
	public void GameResume()
	{
		if (timeMode){
			System.DateTime now = System.DateTime.Now;
			// The paused span is added to the start time, so elapsed time skips the pause.
			// Example: a 12 s pause moves _gameStartTime 12 s later.
			_gameStartTime = _gameStartTime.AddMilliseconds(now.Subtract(backupPauseTime).TotalMilliseconds);
		}
		_gamePause = false;
	}
	
	// Query the game pause state.
	public bool IsGamePause()
	{
		return _gamePause;
	}
    
    // Player quit the game.
	public void GameDestroy()
	{
		_gamePause = false;
		_gamePlaying = false;
        
        // Destroy all GameObjects(cubes) in _gamePanel
		int childCount = _gamePanel.transform.childCount;
		for (int i= 0; i<childCount; i++)
		{
			GameObject cube = _gamePanel.transform.GetChild(i).gameObject;
			if (cube == null) continue;
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			
			if (gameCube != null) 
			{
				gameCube.DestroyMeIm();
			}
		}

        // Destoy the cube board
		if (_cubeBackground != null)
		{
			Destroy(_cubeBackground);
		}
		
		DestroyGameBackground();
        
        if (_gameParticle != null)
        {
            _gameParticle.gameObject.active = false;
		}
	}
	
	public void GameDestroyDelay(int frames)
	{
	}
	
    // Retrieve damage points from each jewel.
	public int GetCubeDamage()
	{
		// Returns 12 to 17, because the maximum is excluded.
		return UnityEngine.Random.Range(12, 18);
	}
	
	//
	// Callbacks from native side to game side.
	//
	public void PurchaseCorns(string result, string errorS = "")
	{
		Debug.Log ("PurchaseCorns   callback result="+result);
		// Matching is exact and case-sensitive. An unknown result changes nothing, including
		// Purchasing.
		if (result.Equals("2000C"))
		{
			UserManager.GetInstance().AddCorns(2000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("2000C"))
		{
			UserManager.GetInstance().AddCorns(2000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("5000C"))
		{
			UserManager.GetInstance().AddCorns(5000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("12000C"))
		{
			UserManager.GetInstance().AddCorns(12000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("21000C"))
		{
			UserManager.GetInstance().AddCorns(21000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("32000C"))
		{
			UserManager.GetInstance().AddCorns(32000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("45000C"))
		{
			UserManager.GetInstance().AddCorns(45000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("99999C"))
		{
			UserManager.GetInstance().AddCorns(99999);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
        }else if (result.Equals("IADRemove"))
        {
            MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
            IAPConnection.GetInstance().Purchasing = false;
            AdBannerManager.GetInstance().DisableAd();
		}else if (result.Equals("2MIN"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus2Min = true;
		}else if (result.Equals("5MIN"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
		}else if (result.Equals("FULL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
            AdBannerManager.GetInstance().DisableAd();
            UserManager.GetInstance().AddCorns(99999);
		}else if (result.Equals("FAIL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase failed!"+errorS);
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed!");
			IAPConnection.GetInstance().Purchasing = false;
		}else if (result.Equals("RESTORE-I"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
            AdBannerManager.GetInstance().DisableAd();
		}else if (result.Equals("RESTORE-2M"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus2Min = true;
		}else if (result.Equals("RESTORE-MM"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");
			IAPConnection.GetInstance().Purchasing = false;
			UserManager.GetInstance().Plus5Min = true;
		}
	}

	// Chui means hammer, and give a link WeaponIcon.cs
	public bool ChuiMode
	{
		get { return chuiMode; }
		set { chuiMode = value; 
			if (chuiMode == false)
			{
				// Turning the mode off parks the hammer far above the board and clears its target
				// cell.
				ChuiScript.GetInstance().transform.localPosition = new Vector3(0, 2000, -2);
				chuiX = chuiY = -1;
			}
		}
	}

	public int ChuiX
	{
		get { return chuiX; }
		set { chuiX = value; }
	}

	public int ChuiY
	{
		get { return chuiY; }
		set { chuiY = value; }
	}

	public void ShakeByCube()
	{
		shakeIndex = 0;
	}
	
	public void TimeUpClose()
	{
		UserManager.GetInstance().FailedAtLevel(StageManager.GetInstance().CurrentStage);
		_pendingGameLose = true;
		_pendingFrameCount = 0;
		
		GameView.GetInstance().TimeUp();
		_gamePlaying = false;
	}
	
	public void TimeUpWithMoreSec(int se)
	{
        _gamePlaying = true;
        _gamePause = false;
		// Restarts the clock from now with the new limit, so the player gets the full se seconds.
		_gameStartTime = DateTime.Now;
		timeLimit = se;
	}
	
	public void StepUpClose()
	{
		GameView.GetInstance().StageLose();
		UserManager.GetInstance().FailedAtLevel(StageManager.GetInstance().CurrentStage);
	}
	
	public void StepUpWithMoreSteps(int st)
	{
        _gamePlaying = true;
        _gamePause = false;
        StepPanel.GetInstance().InitStep(st);
	}
}
