using UnityEngine;

public class GameOverBackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
		// Clicks are ignored while the parent panel is inactive.
		if(!this.transform.parent.gameObject.active)
		{
			return;
		}
		
		GameView.GetInstance().BackMainMenu();
	}
}
