/*
 * Fades a full-screen sliced sprite toward a per-mode alpha. ShowMainBg, ShowGameBg and ShowMapBg
 * set a status, and Update moves the sprite's alpha by a fixed step each frame toward that
 * status's target: up to 0.9 for the main view, down to 0.3 for the game and map views. Start
 * registers the instance that GetInstance returns, so GetInstance yields null until this object's
 * Start has run.
 */
using UnityEngine;

public class BackgroundPanel : MonoBehaviour
{
    private const int STATUS_MAIN = 1;
    private const int STATUS_GAME = 2;
    private const int STATUS_MAP = 3;
    private static BackgroundPanel _instance;
    private int status;
    private UISlicedSprite _sprite;
    private float mainBgAlpha = 0.9f;
    private float gameBgAlpha = 0.3f;
    private float mapBgAlpha = 0.3f;
    /// <summary>
    /// Per-frame alpha change shared by every mode; at 0.004, a fade from 0.3 up to 0.9 takes 150
    /// frames.
    /// </summary>
    private float gameBgAlphaStep = 0.004f;

    private void Start()
    {
        _instance = this;
        this._sprite = (this.GetComponent(typeof(UISlicedSprite)) as UISlicedSprite);
        this.ShowMainBg();
        // ShowMainBg already sets status to STATUS_MAIN, so this repeats it.
        this.status = STATUS_MAIN;
    }

    private void Update()
    {
        // Returns when the object has no UISlicedSprite component.
        if (this._sprite == null)
        {
            return;
        }
        if (this.status == STATUS_MAIN)
        {
            // Rises toward mainBgAlpha and clamps there; a sprite already above 0.9 is pulled down
            // to exactly 0.9 in one frame.
            float alpha = this._sprite.alpha + this.gameBgAlphaStep;
            if (alpha > this.mainBgAlpha)
            {
                alpha = this.mainBgAlpha;
            }
            this._sprite.color = new Color(1f, 1f, 1f, alpha);
        }
        else if (this.status == STATUS_MAP)
        {
            float alpha = this._sprite.alpha - this.gameBgAlphaStep;
            if (alpha < this.mapBgAlpha)
            {
                alpha = this.mapBgAlpha;
            }
            this._sprite.color = new Color(1f, 1f, 1f, alpha);
        }
        else
        {
            // STATUS_GAME, and any status other than main or map, ends up here and fades down to
            // gameBgAlpha.
            float alpha = this._sprite.alpha - this.gameBgAlphaStep;
            if (alpha < this.gameBgAlpha)
            {
                alpha = this.gameBgAlpha;
            }
            this._sprite.color = new Color(1f, 1f, 1f, alpha);
        }
    }

    public static BackgroundPanel GetInstance()
    {
        return _instance;
    }

    public void ShowMapBg()
    {
        Debug.Log("ShowMapBg  enter");
        this.status = STATUS_MAP;
        // Starts the map fade from full opacity; the next Update rewrites the colour as white with
        // a lowered alpha.
        this._sprite.color = new Color(0f, 0f, 0f, 1f);
    }

    public void ShowMainBg()
    {
        Debug.Log("ShowMainBg  enter");
        this.status = STATUS_MAIN;
        this._sprite.spriteName = "bg1";
        this._sprite.transform.localPosition = new Vector3(0f, 0f, 3f);
        this._sprite.transform.localScale = new Vector3(768f, 1136f, 1f);
    }

    public void ShowGameBg()
    {
        Debug.Log("ShowGameBg  enter");
        this.status = STATUS_GAME;
        this._sprite.spriteName = "gameBg";
        this._sprite.spriteName = "bg1";
        this._sprite.transform.localPosition = new Vector3(0f, 0f, 3f);
        this._sprite.transform.localScale = new Vector3(768f, 1136f, 1f);
    }
}
