/*
 * On click, explodes all power jewels when the user has at least EXPLODE_COST_CORNS corns, and
 * otherwise opens the in-game purchase prompt; the play state is not checked.
 */
using UnityEngine;

public class ExplodeButton : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        if (UserManager.GetInstance().Corns < UserManager.GetInstance().EXPLODE_COST_CORNS)
        {
            MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
            return;
        }
        GameEngine.GetInstance().ExplodeAllPowerJewels();
    }
}
