using UnityEngine;

public class PauseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
		// Pausing is ignored unless the game is in active play.
		if(!GameEngine.GetInstance().GameTimePlaying())
		{
			Debug.Log("ChuiButton OnClick   but not playing");
			return;
		}
		
		Debug.Log("PauseButton  enter");
		GameView.GetInstance().GamePause();
	}
}
