/*
 * Replays the stage from its dialog. The continue cost in corns is charged unless the player's
 * high level has reached the last stage or the current stage is 1.
 */
using UnityEngine;

public class StageDialogReplay : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		MessageWindow.GetInstance().CloseDialog();

		if(UserManager.GetInstance().GetHighLevel() >= 4 * StagePanel.STAGE_NUM_PER_PLANET){
			GameView.GetInstance().Replay();
			return;
		}

		if(UserManager.GetInstance().Stage == 1){
			GameView.GetInstance().Replay();
			return;
		}
		// Without enough corns, the game is torn down, a warning is shown and the main menu opens.
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS){
			GameEngine.GetInstance().GameDestroy();
			MessageWindow.GetInstance().ShowWarning("Not enough coins!");
			UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS,100, 2);

		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);
		GameView.GetInstance().Replay();
	}
}
