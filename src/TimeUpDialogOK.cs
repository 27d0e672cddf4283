/*
 * Buys extra play time when the user has enough corns: it plays a sound, spends
 * TIMEPLUS_COST_CORNS, closes the dialog and adds 20 seconds through GameEngine. Otherwise it
 * opens the purchase prompt.
 */
using UnityEngine;

public class TimeUpDialogOK : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        if (UserManager.GetInstance().Corns < UserManager.GetInstance().TIMEPLUS_COST_CORNS)
        {
            MessageWindow.GetInstance().BackupDialog();
            MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
            return;
        }
        MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
        UserManager.GetInstance().UseCorns(UserManager.GetInstance().TIMEPLUS_COST_CORNS);
        MessageWindow.GetInstance().CloseDialog();
        GameEngine.GetInstance().TimeUpWithMoreSec(20);
    }
}
