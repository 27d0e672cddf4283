using UnityEngine;

/// <summary>
/// Goes back to the stage panel through BackToStagePanel1.
/// </summary>
public class StagePassBackButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		Debug.Log("StagePassBackButton  enter");

		GameView.GetInstance().BackToStagePanel1();
	}
}
