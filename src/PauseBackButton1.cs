/*
 * From the pause dialog, past stage 1, this resumes the game and asks for exit confirmation. At
 * stage 1 it leaves at once and records a failure at StageManager's current stage.
 */
using UnityEngine;

public class PauseBackButton1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
		if( UserManager.GetInstance().Stage > 1)
		{
		GameView.GetInstance().GameResume();
		MessageWindow.GetInstance().ShowMessage(string.Empty, "Are you sure exit game?", MessageWindow.MESSAGE_WINDOW_EXIT_GAME_CONFIRM);
		}
		else
		{
			GameEngine.GetInstance().GameDestroy();
			GameView.GetInstance().BackMainMenuEx();
			UserManager.GetInstance().FailedAtLevel(StageManager.GetInstance().CurrentStage);
		}
	}
}
