/*
 * Closes the purchase window and dialog, then restores any stashed dialog.
 */
using UnityEngine;

public class PurchaseCloseButton: MonoBehaviour {
	
	void OnClick() {
		Debug.Log("MessageOKButton  enter");
		
		MessageWindow.GetInstance().PurchaseClose();
		MessageWindow.GetInstance().ResumeDialog();
	}
}
