using UnityEngine;

/// <summary>
/// Returns from the about screen to the main menu.
/// </summary>
public class AboutBackButton : MonoBehaviour {

	void OnClick(){
		UIManager.GetInstance().ShowView(UIManager.VIEW_TYPE_MAIN_MENU);
	}
}
