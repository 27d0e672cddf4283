using UnityEngine;

/// <summary>
/// Starts the dialog's slide-out while the next level starts.
/// </summary>
public class StageDialogNext : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		MessageWindow.GetInstance().CloseDialog();
		GameView.GetInstance().GameStartFromNextLevel();
	}
}
