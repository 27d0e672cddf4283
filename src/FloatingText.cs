/*
 * Drifts a text popup upward by Y_STEP each frame, fades its label by 10% per frame after frame
 * 100, and destroys the object after 200 frames.
 */
using System;
using UnityEngine;

public class FloatingText : MonoBehaviour
{
    private const int TOTAL_LAST_FRAMES = 200;
    private const int TOTAL_DISAPPEAR_FRAMES = 80;
    private int totalFrames;
    private int _frames;
    private float Y_STEP = 0.6f;
    private UILabel _label;

    private void Start()
    {
        totalFrames = TOTAL_LAST_FRAMES;
        _frames = 0;
        this._label = (base.transform.FindChild("textLabel").GetComponent(typeof(UILabel)) as UILabel);
    }

    public void SetYStep(float f)
    {
        Y_STEP = f;
    }

    private void Update()
    {
        this._frames++;
        if (this._frames > TOTAL_LAST_FRAMES)
        {
            // Destroy takes effect at the end of the frame, so this frame still moves the object.
            UnityEngine.Object.Destroy(base.gameObject);
        }
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + this.Y_STEP, base.transform.localPosition.z);
        if (this._frames > 100)
        {
            // Applied over 100 frames, this leaves alpha near 0.9^100, about 0.00003.
            this._label.alpha *= 0.9f;
        }
    }
}
