using UnityEngine;

/// <summary>
/// The main menu's new-game button: asks for confirmation, and MessageOKButton starts stage 1.
/// </summary>
public class NewGameButton : MonoBehaviour {

	void OnClick() {
		Debug.Log("NewGameButton  enter");
		MessageWindow.GetInstance().ShowMessage("NEW GAME", "Start a new game from level 1?", MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM);
	}
}
