/*
 * Replays the current stage from the game-over panel, ignoring clicks while that panel's parent
 * object is inactive. The replay is free when the high level is at least 4 *
 * StagePanel.STAGE_NUM_PER_PLANET or the stage is 1. Otherwise it costs CONTINUE_COST_CORNS; with
 * too few corns, the game is destroyed and the main menu is shown instead.
 */
using UnityEngine;

public class GameOverReplayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
		if(!this.transform.parent.gameObject.active)
		{
			return;
		}
		MessageWindow.GetInstance().CloseDialog();
			
		if(UserManager.GetInstance().GetHighLevel() >= 4 * StagePanel.STAGE_NUM_PER_PLANET)
		{					
			GameView.GetInstance().Replay();
			return;	
		}
			
		if(UserManager.GetInstance ().Stage == 1)
		{
			GameView.GetInstance().Replay();
			return;
		}
		// Strict comparison, so a balance exactly equal to the cost is enough. The dialog was
		// already closed above, on every path.
		if (UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS) {
			GameEngine.GetInstance().GameDestroy();
			MessageWindow.GetInstance().ShowWarning("Not enough coins!");
			UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
			return;
		}
		
		MusicManager.GetInstance().PlaySE( MusicManager.SE_CLIP_USE_CORNS, 100, 2);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);	
		GameView.GetInstance().Replay();
	}
}
