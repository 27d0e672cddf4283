/*
 * Opens the gold-corn purchase window on click; when gameView is set, it does so only while
 * GameEngine reports game time playing.
 */
using UnityEngine;

public class AddCoinsButton : MonoBehaviour
{
    public bool gameView;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        if (this.gameView && !GameEngine.GetInstance().GameTimePlaying())
        {
            return;
        }
        MessageWindow.GetInstance().PurchaseGoldCorns();
    }
}
