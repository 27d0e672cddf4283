/*
 * Toggles GameEngine's ChuiMode during play and greys its child sprite while the mode is on.
 * Turning the mode on needs at least CHUI_COST_CORNS corns, or a purchase prompt opens instead;
 * turning it off is free whenever play is running. This button checks the balance and plays a
 * sound, but deducts no corns itself.
 */
using UnityEngine;

public class ChuiButton : MonoBehaviour
{
    private UIImageButton button;
    private UISlicedSprite sprite;

    private void Start()
    {
        this.button = (this.GetComponent(typeof(UIImageButton)) as UIImageButton);
        this.sprite = (base.transform.FindChild("SlicedSprite (AddCoinsButton)").GetComponent(typeof(UISlicedSprite)) as UISlicedSprite);
    }

    private void Update()
    {
        // Polled every frame so the tint follows ChuiMode however the mode changes.
        if (GameEngine.GetInstance().ChuiMode)
        {
            this.sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
        else
        {
            this.sprite.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    private void OnClick()
    {
        if (!GameEngine.GetInstance().GameTimePlaying())
        {
            Debug.Log("ChuiButton OnClick   but not playing");
            return;
        }
        if (GameEngine.GetInstance().ChuiMode)
        {
            GameEngine.GetInstance().ChuiMode = false;
        }
        else
        {
            if (UserManager.GetInstance().Corns < UserManager.GetInstance().CHUI_COST_CORNS)
            {
                MessageWindow.GetInstance().ShowMessage(string.Empty, "Not enough gold corns!!! get more???", MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME);
                return;
            }
            MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
            GameEngine.GetInstance().ChuiMode = true;
        }
    }
}
