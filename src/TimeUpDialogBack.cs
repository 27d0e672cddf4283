/*
 * Closes the message dialog on click, then notifies GameEngine that the time-up dialog was
 * dismissed.
 */
using UnityEngine;

public class TimeUpDialogBack : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        MessageWindow.GetInstance().CloseDialog();
        GameEngine.GetInstance().TimeUpClose();
    }
}
