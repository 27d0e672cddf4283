/*
 * Shows the user's corn balance, refreshed from UserManager every frame.
 */
using UnityEngine;

public class CornsLabel : MonoBehaviour
{
    private UILabel _label;

    private void Start()
    {
        this._label = (this.GetComponent(typeof(UILabel)) as UILabel);
    }

    private void Update()
    {
        this._label.text = UserManager.GetInstance().Corns.ToString();
    }
}
