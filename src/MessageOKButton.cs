/*
 * Handles the confirm button of the simple message window and acts on the prompt type that
 * MessageWindow recorded when the window was shown.
 */
using UnityEngine;

public class MessageOKButton : MonoBehaviour {

	void OnClick() {
		Debug.Log("MessageOKButton  enter");

		// The window closes first, so types with no case here only close it.
		MessageWindow.GetInstance().Hide();
		switch(MessageWindow.GetInstance().Type){
			case MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM:
				UserManager.GetInstance().Stage = 1;
				UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_GAME);
				break;
			case MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM:
				UIManager.GetInstance().ShowView(VIEW_ID.VIEW_ID_PURCHASE_CORNS);
				break;
			case MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME:
				MessageWindow.GetInstance().PurchaseGoldCorns();
				break;
			case MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW:
				Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID");
				break;
			case MessageWindow.MESSAGE_WINDOW_EXIT_GAME_CONFIRM:
				// Leaving mid-game returns to the menu and records a failure at the current stage.
				GameView.GetInstance().BackMainMenuEx();
				UserManager.GetInstance().FailedAtLevel(StageManager.GetInstance().CurrentStage);
				break;
		}
	}
}
