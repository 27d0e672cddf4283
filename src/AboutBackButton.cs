/*
 * Clicking this element switches the UI to the main menu view.
 */
using UnityEngine;

public class AboutBackButton : MonoBehaviour {

	void OnClick(){
		UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_MAIN_MENU);
	}
}
