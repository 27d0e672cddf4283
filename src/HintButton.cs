/*
 * Uses a hint only while the game timer is playing and charges HINT_COST_CORNS for it. With too
 * few corns, it opens the in-game purchase message instead.
 */
using UnityEngine;

public class HintButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick ()
	{
		if(!GameEngine.GetInstance().GameTimePlaying())
		{
			Debug.Log("ChuiButton OnClick   but not playing");
			return;
		}
		
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().HINT_COST_CORNS)
		{
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MGIC_ORIG, 100, 3);	
		GameEngine.GetInstance().Hint();		
		// The corns are deducted after GameEngine.Hint has run.
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().HINT_COST_CORNS);
	}
}
