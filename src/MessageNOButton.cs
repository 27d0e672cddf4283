/*
 * Closes the simple message window and brings back any stashed dialog.
 */
using UnityEngine;

public class MessageNOButton : MonoBehaviour {
	
	void OnClick() {
		Debug.Log("MessageOKButton  enter");
		
		MessageWindow.GetInstance().Hide();
		MessageWindow.GetInstance().ResumeDialog();
	}
}
