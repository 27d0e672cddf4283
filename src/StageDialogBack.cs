using UnityEngine;

/// <summary>
/// Leaves the stage dialog and returns to the stage panel.
/// </summary>
public class StageDialogBack : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		
		GameView.GetInstance().BackToStagePanel();
	}
}
