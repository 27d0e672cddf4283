/*
 * Closes the message dialog on click, then tells GameEngine that the step-up dialog closed.
 */
using UnityEngine;

public class StepUpDialogBack : MonoBehaviour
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
        GameEngine.GetInstance().StepUpClose();
    }
}
