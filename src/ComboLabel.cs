/*
 * Rewrites the label every frame as a localized prefix followed by ComboManager's current combo
 * count.
 */
using UnityEngine;

public class ComboLabel : MonoBehaviour
{
    private UILabel _label;

    private void Start()
    {
        this._label = (base.transform.GetComponent(typeof(UILabel)) as UILabel);
    }

    private void Update()
    {
        this._label.text = LangManager.GetInstance().GetString(0x29) + ComboManager.GetInstance().GetCombo();
    }
}
