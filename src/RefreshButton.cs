/*
 * Calls GameEngine.GameReinit while the game timer is playing and charges REFRESH_COST_CORNS for
 * it. Otherwise it logs and returns, or opens the purchase message when corns run short.
 */
using UnityEngine;

public class RefreshButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick ()
	{
		Debug.Log("RefreshButton OnClick   enter");
		if(!GameEngine.GetInstance().GameTimePlaying())
		{
			Debug.Log("RefreshButton OnClick   but not playing");
			return;
		}
		
		Debug.Log("RefreshButton OnClick   GameTimePlaying");
		// Strict comparison, so a balance exactly equal to the cost is enough.
		if(UserManager.GetInstance().Corns < UserManager.GetInstance().REFRESH_COST_CORNS)
		{
			MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
			return;
		}
		
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_MAGIC_LIGHT, 100, 3);	

		GameEngine.GetInstance().GameReinit();
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().REFRESH_COST_CORNS);	
	}
}
