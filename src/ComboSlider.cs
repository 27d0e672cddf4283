/*
 * Exposes a fill bar through a static instance set in Start; the bar starts empty, and UpdateAmt
 * writes the given value straight to the fill amount without clamping.
 */
using UnityEngine;

public class ComboSlider : MonoBehaviour
{
    private static ComboSlider _instance;
    private UIFilledSprite _fillSprite;

    private void Start()
    {
        _instance = this;
        _fillSprite = (base.transform.FindChild("FilledSprite (ButtonBackground)").GetComponent(typeof(UIFilledSprite)) as UIFilledSprite);
        this._fillSprite.fillAmount = 0f;
    }

    private void Update()
    {
    }

    public static ComboSlider GetInstance()
    {
        return _instance;
    }

    public void UpdateAmt(float a)
    {
        this._fillSprite.fillAmount = a;
    }
}
