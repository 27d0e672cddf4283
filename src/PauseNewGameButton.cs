/*
 * Restarts the level from pause. This is free at stage 1; later stages need CONTINUE_COST_CORNS,
 * or the purchase message opens instead.
 */
using UnityEngine;

public class PauseNewGameButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick ()
	{
		if(UserManager.GetInstance().Stage == 1)
		{
			GameView.GetInstance().RestartLevel();
		}
		else
		{
			if(UserManager.GetInstance().Corns < UserManager.GetInstance().CONTINUE_COST_CORNS)
			{
				MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
				return;
			}		
			GameView.GetInstance().RestartLevel();
			
			MusicManager.GetInstance().PlaySE( MusicManager.SE_CLIP_USE_CORNS, 100, 2);
			// The charge follows RestartLevel and the sound effect, so it is taken whatever
			// RestartLevel did.
			UserManager.GetInstance().UseCorns(UserManager.GetInstance().CONTINUE_COST_CORNS);		
		}
	}
}
