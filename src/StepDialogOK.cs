/*
 * Buys extra moves: with enough corns it charges the cost, closes the dialog and adds 10 steps.
 */
using UnityEngine;

public class StepDialogOK : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {

		if(UserManager.GetInstance().Corns < UserManager.GetInstance().STEPPLUS_COST_CORNS){
			// When corns run short, the step dialog is stashed and a purchase prompt is shown;
			// ResumeDialog later brings the dialog back.
			MessageWindow.GetInstance().BackupDialog();
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???",MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS,100, 2);
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().STEPPLUS_COST_CORNS);

		MessageWindow.GetInstance().CloseDialog();
		GameEngine.GetInstance().StepUpWithMoreSteps(10);
	}
}
