using UnityEngine;

/// <summary>
/// Switches between the scene's views (VIEW_ID). Only the shown view's root object is active. The
/// scene starts with every view active so that every Start runs; the main menu is shown on the
/// first Update, after all of them.
/// </summary>
public class UIManager : MonoBehaviour
{
	// The root object of each view.
	public GameObject mainMenuView;
	public GameObject gameView;
	public GameObject levelUpView;
	public GameObject mainWorldView;
	public GameObject stagePanel2View;
	public GameObject purchaseCornsView;
	public GameObject aboutView;

	// The scene's camera and UI camera; flying effects are parented under them.
	public GameObject mainCamera;
	public GameObject uiCamera;

	private static UIManager _instance;

	/// <summary>
	/// 0 until the first ShowView.
	/// </summary>
	private int _currentView = 0;
	private bool _firstViewShown = false;

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		if(!_firstViewShown)
		{
			_firstViewShown = true;
			ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
		}
	}

	public static UIManager GetInstance()
	{
		return _instance;
	}

	public int CurrentView
	{
		get{return _currentView;}
	}

	public GameObject GetCamera()
	{
		return mainCamera;
	}

	public GameObject GetUICamera()
	{
		return uiCamera;
	}

	/// <summary>
	/// Activates the root of the given view and deactivates the others, then starts what the view
	/// shows: the main menu its background and the home ad, the game view its background and the
	/// saved stage, the world view the map background, the about view its scrolling text.
	/// </summary>
	public void ShowView(int view)
	{
		Debug.Log("ShowView  view=" + view + "  from=" + _currentView);
		_currentView = view;

		SetViewActive(mainMenuView, view == VIEW_ID.VIEW_ID_MAIN_MENU);
		SetViewActive(gameView, view == VIEW_ID.VIEW_ID_GAME);
		SetViewActive(levelUpView, view == VIEW_ID.VIEW_ID_LEVEL_UP);
		SetViewActive(mainWorldView, view == VIEW_ID.VIEW_ID_MAIN_WORLD);
		SetViewActive(stagePanel2View, view == VIEW_ID.VIEW_ID_STAGE_PANEL_2);
		SetViewActive(purchaseCornsView, view == VIEW_ID.VIEW_ID_PURCHASE_CORNS);
		SetViewActive(aboutView, view == VIEW_ID.VIEW_ID_ABOUT);

		switch(view)
		{
			case VIEW_ID.VIEW_ID_MAIN_MENU:
				BackgroundPanel.GetInstance().ShowMainBg();
				if(HomeADManager.GetInstance().ShouldDisplayHomeAD())
				{
					HomeADManager.GetInstance().ShowHomeAD();
				}
				break;
			case VIEW_ID.VIEW_ID_GAME:
				BackgroundPanel.GetInstance().ShowGameBg();
				// The new game from the main menu comes here with no play mode chosen yet.
				StageManager.GetInstance().GeneratePlayMode();
				GameView.GetInstance().GameStartFromStage(UserManager.GetInstance().Stage);
				break;
			case VIEW_ID.VIEW_ID_MAIN_WORLD:
				BackgroundPanel.GetInstance().ShowMapBg();
				break;
			case VIEW_ID.VIEW_ID_ABOUT:
				AutoScrollLabel.GetInstance().ScrollFromStart();
				break;
		}
	}

	private void SetViewActive(GameObject root, bool active)
	{
		if(root == null)
		{
			return;
		}
		root.active = active;
	}
}
