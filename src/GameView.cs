/*
 * Singleton that relays the game's lifecycle between buttons, MessageWindow, GameEngine,
 * StageManager and UIManager. It covers pause, resume, restart, replay, stage win and loss, and
 * leaving to menus. The _pause flag gates GamePause, GameResume, RestartLevel and NewGame, so only
 * a paused game can be resumed or restarted. Panel animations run through iTween, which calls back
 * methods on this object by the name given in "onComplete". Renaming those methods silently breaks
 * the chains. It also holds the stage, target and score counters that AddScore checks.
 */
using UnityEngine;

public class GameView : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector; Start shrinks all three to scaleToAmt, so they stay hidden until
	/// tweened back to scale 1.
	/// </summary>
	public UIPanel _gameoverPanel;
	public UIPanel _nextStagePanel;
	public UIPanel _completeLevelPanel;

	/// <summary>
	/// Set only in Start, so GetInstance returns null if called before this object's Start has run.
	/// </summary>
	private static GameView _instance = null;
	/// <summary>
	/// Number of Update frames counted after OnTimeupFadeInCompleteEx before OnTimeupFadeInComplete
	/// is called.
	/// </summary>
	private const int TIME_UP_LAST_FRAMES = 60;
	

	private Vector3 _stagePanelPos = new Vector3(-55f, 426f, -1f);
	
	public float tweenInTime = 2;
	public float tweenOutTime = 1;
	private UIPanel _timeupPanel;
	private Vector3 _timeupPanelOrigPosition;
	private UIPanel _gameOverPanel;
	private UIPanel _newScorePanel;
	private UIPanel _pausePanel;
	private UILabel _scoreLabel;
	private bool timeupStart = false;
	private int timeupFrameCount = 0;
	private bool _pause = false;
	private int _stage = 0;
	private int _target = 0;
	private int _score = 0;
	/// <summary>
	/// A near-zero scale serves as the hidden state for panels; OnGameOverScaleInComplete also
	/// tweens back to it.
	/// </summary>
	Vector3 scaleToAmt = new Vector3(0.001f, 0.001f, 0.001f);
	void Start ()
	{	
		_instance = this;
		_pause = false;
		// Children are found by name; if a name is missing, FindChild yields null and GetComponent
		// throws a NullReferenceException.
		_gameOverPanel = transform.FindChild("GameOver-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
		_pausePanel = transform.FindChild("Pause-Panel").GetComponent(typeof(UIPanel)) as UIPanel;		
		_newScorePanel = transform.FindChild("NewScore-Panel").GetComponent(typeof(UIPanel)) as UIPanel;
	
		_gameoverPanel.transform.localScale = scaleToAmt;
		_nextStagePanel.transform.localScale = scaleToAmt;
		_completeLevelPanel.transform.localScale = scaleToAmt;
		
		// Requesting the "default" interstitial here lets TimeUp and StageVictory find one already
		// cached.
		Chartboost.CBBinding.init();	
		Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call CBBinding init");
		Chartboost.CBBinding.cacheInterstitial("default");
		PlayHavenManager.instance.ContentRequest("bootup", true);
	}
	
	void Update ()
	{
		if(timeupStart)
		{
			// From the 61st frame after arming, OnTimeupFadeInComplete runs on every Update while
			// timeupStart stays true.
			timeupFrameCount++;
			if(timeupFrameCount > TIME_UP_LAST_FRAMES)
			{
				OnTimeupFadeInComplete();							
			}
		}		
	}	

	void OnApplicationPause(bool pause) {
        // Backgrounding the app goes through GamePause, so its guards decide whether the pause
        // dialog appears.
        if (pause) {
            GamePause();
        }
        else {
        }
    }
	
	void OnApplicationFocus(bool lose) {
    }
	
	public static GameView GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Shows the failed dialog, then, unless ads are disabled, shows a cached interstitial or falls
	/// back to the PlayHaven "levelcomplete" request.
	/// </summary>
	public void TimeUp()
	{
		Debug.Log("TimeUp  enter");
		MessageWindow.GetInstance().ShowStageFailed();
		
		if (!AdBannerManager.IsAdDisabled())
		{
			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call show interstitial");		
			if(Chartboost.CBBinding.hasCachedInterstitial("default") == true)
			{	
				Debug.Log("NotifyGameClearFinish HAVE interstitial  call show interstitial");
				Chartboost.CBBinding.showInterstitial("default");
				// Caching again right after showing keeps one ready for the next stage end.
				Chartboost.CBBinding.cacheInterstitial("default");				
			}
			else 
			{				
				Debug.Log("NotifyGameClearFinish NO HAVE interstitial  call show interstitial");
				PlayHavenManager.instance.ContentRequest("levelcomplete", true);
				Chartboost.CBBinding.cacheInterstitial("default");				
			}				
		}				
	}
	
	
	public void OnGameOverScaleInComplete()
	{
		Debug.Log("OnGameOverScaleInComplete  enter");  
		// Shrinks the game-over panel over tweenOutTime, then OnGameOverScaleOutComplete destroys
		// the game and shows the main menu.
		iTween.ScaleTo(_gameOverPanel.gameObject, iTween.Hash("scale", scaleToAmt, "time", tweenOutTime, "islocal", true, "onComplete", "OnGameOverScaleOutComplete", "onCompleteTarget", this.gameObject));
	}		
	
	public void OnGameOverScaleOutComplete()
	{
		Debug.Log("OnGameOverScaleOutComplete  enter");
		GameEngine.GetInstance().GameDestroy();		
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);	
	}
	
	public void OnTimeupFadeInCompleteEx()
	{
		// Arms the frame counter that Update advances.
		timeupStart = true;
		timeupFrameCount = 0;
	}	
	
	public void StageLose()
	{					
		MessageWindow.GetInstance().ShowStageFailed();
	}	
	
	public void StageVictory()
	{
		Debug.Log("StageVictory  enter ++++++++++++++++++++++++");
		Debug.Log("StageVictory  currentStage = " + StageManager.GetInstance().CurrentStage);
		Debug.Log("StageVictory  high stage = " + UserManager.GetInstance().GetHighLevel());
					
		// The high level only ever rises; replaying an earlier stage leaves it unchanged.
		if( StageManager.GetInstance().CurrentStage > UserManager.GetInstance ().GetHighLevel())
		{
			UserManager.GetInstance().SetNewHighLevel(StageManager.GetInstance().CurrentStage);
		}			
		
		// The pass dialog gets the time left in timed mode, otherwise the steps remaining in
		// StepPanel.
		if(StageManager.GetInstance().IsTimePlayMode())
		{
			MessageWindow.GetInstance().ShowStagePass(GameEngine.GetInstance().GetTimeLeft());
		}
		else
		{
			MessageWindow.GetInstance().ShowStagePass(StepPanel.GetInstance().Step);
		}
		
		if (!AdBannerManager.IsAdDisabled())
		{
			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call show interstitial");		
			if(Chartboost.CBBinding.hasCachedInterstitial("default") == true)
			{	
				Debug.Log("NotifyGameClearFinish HAVE interstitial  call show interstitial");
				Chartboost.CBBinding.showInterstitial("default");
				Chartboost.CBBinding.cacheInterstitial("default");				
			}
			else 
			{				
				Debug.Log("NotifyGameClearFinish NO HAVE interstitial  call show interstitial");
				PlayHavenManager.instance.ContentRequest("levelcomplete", true);
				Chartboost.CBBinding.cacheInterstitial("default");				
			}				
		}		
	}	
	
	public void OnCompleteLevelFadeInComplete()
	{
		StageManager.GetInstance().GotoNextStage();		
	}
	
	public void NotifyGameClearFinishExt()
	{
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_LEVEL_UP);		
	}
	
	public void NotifyGameClearFinish()
	{
		Debug.Log("NotifyGameClearFinish   stage=" + UserManager.GetInstance().Stage);
		// The first stage of each planet (1, 9, 17 and so on) leads to the world view instead of the
		// level-up view.
		if(UserManager.GetInstance().Stage % StagePanel.STAGE_NUM_PER_PLANET == 1)
		{
			GameEngine.GetInstance().GameDestroy();
			UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_WORLD);
			return;
		}		
		
		GameEngine.GetInstance().GameDestroy();		
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_LEVEL_UP);				
	}
	
	public void OnCompleteLevelFadeOutComplete()
	{	
		GameEngine.GetInstance().GameClear();			
	}
	
	public void OnTimeupFadeInComplete()
	{
	}
		
	public void OnGameOverPanelFadeOutComplete()
	{
		GameEngine.GetInstance().GameStart();			
	}		
	
	public void OnGameOverPanelFadeInComplete()
	{

    }
	
	public void OnTimeupFadeOutComplete()
	{
	}
		
	public void OnNextStagePanelFadeInComplete()
	{
		NextStage();
	}

	public void OnNextStagePanelFadeOutComplete()
	{
		// Counts the stage that is starting before the engine restarts.
		_stage++;
		GameEngine.GetInstance().GameStart();
	}	
	
	public void FirstStage()
	{
	}
	
	public void NextStage()
	{	
		MusicManager.GetInstance().PlaySE( MusicManager.SE_CLIP_STAGE_COMPLETE, 100, 2);		
	}	

	/// <summary>
	/// Pauses only while the engine's timer is playing, no dialog is open and the game is not
	/// already paused. Repeated calls therefore open one pause dialog.
	/// </summary>
	public void GamePause()
	{
		if(!GameEngine.GetInstance().GameTimePlaying())
		{
			return;
		}
		
		if(MessageWindow.GetInstance().DialogOn)
		{
			return;
		}
		
		if(_pause)
		{
			return;
		}
		
		GameEngine.GetInstance().GamePause();	
		
		_pause = true;
		
		Debug.Log("GamePause  move panel");
		MessageWindow.GetInstance().ShowPauseDialog();
	}
	
	/// <summary>
	/// Works only from the paused state; it tears the game down and reopens the game view.
	/// </summary>
	public void RestartLevel()
	{
		if(!_pause)
		{
			return;
		}
		
		_pause = false;
		MessageWindow.GetInstance().CloseDialog();
		GameEngine.GetInstance().GameDestroy();		


		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_GAME);
	}
	
	public void NewGame()
	{
		if(!_pause)
		{
			return;
		}
		
		_pause = false;
		MessageWindow.GetInstance().CloseDialog();
		GameEngine.GetInstance().GameDestroy();
		
		// GameStart resets the stage to 0 and scales in the next-stage panel.
		GameStart();
	}
	
	public void OnPausePanelFadeOutCompleteForNewGame()
	{
	}	
	
	public void GameResume()
	{
		if(!_pause)
		{
			return;
		}
		// Closes the pause dialog before resuming the engine; the flag clears last.
		MessageWindow.GetInstance().CloseDialog();
		GameEngine.GetInstance().GameResume();
		_pause = false;
	}
	
	public void OnPausePanelFadeOutComplete()
	{		
		GameEngine.GetInstance().GameResume();
		_pause = false;
	}	
	
	public void GameStartFromStage(int stage)
	{
		Debug.Log("GameStartFromStage  enter  stage="+ stage);
		// Stage 5 sets _stage to 4 and the increment below brings it back to 5, matching the stage
		// passed to GotoStage.
		_stage = stage - 1;

		_score = 0;
		StageManager.GetInstance().GotoStage(stage);

		_stage++;
		
		GameEngine.GetInstance().GameStart();
	}
	
	/// <summary>
	/// Advances the local stage, StageManager and UserManager.Stage together without restarting the
	/// engine.
	/// </summary>
	public void GameGotoNextLevel()
	{
		_stage++;
		StageManager.GetInstance().GotoNextStage();
		UserManager.GetInstance().Stage ++;	

	}
	
	/// <summary>
	/// Unlike GameGotoNextLevel, this leaves UserManager.Stage unchanged, and it rebuilds the play
	/// mode before reopening the game view.
	/// </summary>
	public void GameStartFromNextLevel()
	{
		_stage++;
		StageManager.GetInstance().GotoNextStage();	
		GameEngine.GetInstance().GameDestroy();	

		StageManager.GetInstance().GeneratePlayMode();
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_GAME);	
	}
	
	public void GameStart()
	{
		_stage = 0;
		_score = 0;
		
		(_nextStagePanel.GetComponent(typeof(NextStageClick)) as NextStageClick).SetStage(_stage+1);
		_nextStagePanel.transform.localPosition = new Vector3(0f, 0f, -2f);
		iTween.ScaleTo(_nextStagePanel.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", tweenInTime, "islocal", true, "onComplete", "OnNextStagePanelFadeInComplete", "onCompleteTarget", this.gameObject));		

	}	
	
	/// <summary>
	/// Same stage again: destroy, regenerate the play mode, then reopen the game view.
	/// </summary>
	public void Replay()
	{
		GameEngine.GetInstance().GameDestroy();			
		StageManager.GetInstance().GeneratePlayMode();
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_GAME);	
	}
	
	public void BackMainMenuEx()
	{
		GameEngine.GetInstance().GameDestroy();
		MessageWindow.GetInstance().CloseDialog();
		
		_pause = false;

		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
	}
	
	public void BackToStagePanel1()
	{
		Debug.Log("BackToStagePanel1  enter");
		GameEngine.GetInstance().GameDestroy();
		MessageWindow.GetInstance().CloseDialog();
		
		_pause = false;

		// Goes to VIEW_ID_STAGE_PANEL_2.
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_STAGE_PANEL_2);	
		Debug.Log("BackToStagePanel1  leave");
	}	

	public void BackToStagePanel()
	{
		GameEngine.GetInstance().GameDestroy();
		MessageWindow.GetInstance().CloseDialog();
		
		_pause = false;

		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);			
	}		
	
	public void BackMainMenu()
	{
		GameEngine.GetInstance().GameDestroy();
		MessageWindow.GetInstance().CloseDialog();
		// Slides the game-over panel to x 768 over 2 seconds while the view switches; _pause is
		// left as it is.
		iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(768f, 0f, 0f), "time", 2, "islocal", true));	
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);	
	}
	
	public void NewScoreInputComplete(string name)
	{
		UserManager.GetInstance().SetUserName(name);
		// Stores the name, then moves the new-score panel to x -768 and brings the game-over panel
		// to the origin at z -2.
		iTween.MoveTo(_newScorePanel.gameObject, iTween.Hash("position", new Vector3(-768f, 0f, 0f), "time", 2, "islocal", true, "onComplete", "OnNewScorePanelFadeInComplete", "onCompleteTarget", this.gameObject));			
		iTween.MoveTo(_gameOverPanel.gameObject, iTween.Hash("position", new Vector3(0f, 0f, -2f), "time", 2, "islocal", true));					
	}
		
	public int Stage
	{
		get{return _stage;}
		set{_stage = value;}
	}
	
	public int Target
	{
		get{return _target;}
		set{_target = value;}
	}
	
	public int Score
	{
		get{return _score;}
		set{_score = value;}
	}
	
	public void AddScoreByCombo(int v)
	{
		// Zero or negative values return at once and leave the score unchanged.
		if(v <= 0)
		{
			return;
		}
		FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 280, 280, "+" + v);	

		// Thresholds are strict: 250 shows "+250" and "Excelent!", while 80 shows only "+80".
		if(v > 300) 
		{
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Wowooooo!", 1.5f, 0.2f);	
		}
		else if(v > 200)
		{
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Excelent!", 1.5f, 0.2f);	
		}
		else if(v > 120)
		{
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Great!", 1.5f, 0.2f);	
		}
		else if(v > 80)
		{
			FloatingTextManager.GetInstance().DisplayTextAt(this.transform, 220, 200, "Good!", 1.5f, 0.2f);	
		}		
		AddScore(v);		
	}
	
	public void AddScore(int v)
	{
		_score += v;
		// Fires on every call while the score is at or above the target, including when the target
		// is 0.
		if(_score >= _target)
		{
			StageCompletePanel.GetInstance().Show(true);
		}
	}
}
