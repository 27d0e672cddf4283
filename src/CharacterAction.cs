/*
 * Plays short procedural animations on a character widget. TriggerAction either applies an effect
 * at once (a highlight scale with four circling focus dots, a dead tint with KO badge, hiding the
 * attack marker) or records an action type and zeroes a frame counter. Update then plays the
 * recorded action frame by frame, restores the stored position and rotation and clears the type.
 * Start caches the original transform values and the CharacterSprite, AttackTarget and KO child
 * sprites, so TriggerAction must not run before Start.
 */
using System;
using UnityEngine;

public class CharacterAction : MonoBehaviour
{
    public const int ACTION_TYPE_SCALE_BIG = 1;
    public const int ACTION_TYPE_SCALE_NORMAL = 2;
    public const int ACTION_TYPE_SHAKE_ATTCK = 3;
    public const int ACTION_TYPE_SHAKE_BE_ATTCK = 4;
    public const int ACTION_TYPE_DEAD = 5;
    public const int ACTION_TYPE_ATTACK = 6;
    public const int ACTION_TYPE_DEATTACK = 7;
    public const int ACTION_TYPE_SHAKE_BE_ATTCK_SMALL = 8;
    public const int ACTION_TYPE_AI_ATTACK = 9;
    private const int ACTION_FRAME_COUNT = 30;
    /// <summary>
    /// Prefab cloned four times for the highlight frame; each clone needs a CharacterFocusDot
    /// component.
    /// </summary>
    public GameObject focusDot;
    /// <summary>
    /// The four dots are created and destroyed together, so a non-null _focusDot1 stands for the
    /// whole set; once Unity has destroyed them, the reference compares equal to null and the next
    /// SCALE_BIG builds a fresh set.
    /// </summary>
    private GameObject _focusDot1;
    private GameObject _focusDot2;
    private GameObject _focusDot3;
    private GameObject _focusDot4;

    /// <summary>
    /// Baseline captured in Start; Reset and the end of every timed action restore to these values,
    /// and the character's scale lives on the child sprite, not on this transform.
    /// </summary>
    private Vector3 _orignalPosition;
    private Vector3 _orignalScale;
    /// <summary>
    /// KO badge scale saved before Start collapses the badge to zero; DEAD puts it back to show the
    /// badge.
    /// </summary>
    private Vector3 _orignalKOScale;
    private Quaternion _orignalRotation;
    /// <summary>
    /// Current timed action, 0 when idle; only SHAKE_ATTCK, SHAKE_BE_ATTCK, AI_ATTACK and ATTACK
    /// make Update move the transform.
    /// </summary>
    private int actionType;
    /// <summary>
    /// Frames since the action was triggered; Update increments it after handling the frame, so the
    /// first Update after a trigger sees 0.
    /// </summary>
    private int actionFrame;
    private UISprite _characterSprite;
    private UISprite _attackSprite;
    private UISprite _koSprite;

    private void Start()
    {
        this._orignalPosition = base.transform.localPosition;
        this._orignalRotation = base.transform.localRotation;
        this._characterSprite = (base.gameObject.transform.FindChild("CharacterSprite").GetComponent(typeof(UISprite)) as UISprite);
        this._attackSprite = (base.gameObject.transform.FindChild("AttackTarget").GetComponent(typeof(UISprite)) as UISprite);
        this._koSprite = (base.gameObject.transform.FindChild("KO").GetComponent(typeof(UISprite)) as UISprite);
        this._orignalScale = this._characterSprite.transform.localScale;
        this._orignalKOScale = this._koSprite.transform.localScale;
        this._koSprite.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    private void Reset()
    {
        base.transform.localPosition = this._orignalPosition;
        base.transform.localRotation = this._orignalRotation;
        this._characterSprite.transform.localScale = this._orignalScale;
    }

    private void Update()
    {
        switch (this.actionType)
        {
            case ACTION_TYPE_SCALE_BIG:
                break;
            case ACTION_TYPE_SCALE_NORMAL:
                break;
            case ACTION_TYPE_SHAKE_ATTCK:
                // Turns slightly about the z axis on frame 0 only, then restores the transform on
                // frame 1.
                if (this.actionFrame == 0)
                {
                    base.transform.RotateAround(new Vector3(0f, 0f, 1f), 0.1f);
                }
                else
                {
                    this.actionType = 0;
                    base.transform.localPosition = this._orignalPosition;
                    base.transform.localRotation = this._orignalRotation;
                }
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK:
                // For frames 0 to 10 (11 frames), x and y each get a random integer offset from -3
                // to 2, because the int overload of Random.Range excludes its maximum; then the
                // transform snaps back.
                if (this.actionFrame <= 10)
                {
                    base.transform.localPosition = new Vector3(this._orignalPosition.x + UnityEngine.Random.Range(-3, 3), this._orignalPosition.y + UnityEngine.Random.Range(-3, 3), this._orignalPosition.z);
                }
                else
                {
                    this.actionType = 0;
                    base.transform.localPosition = this._orignalPosition;
                    base.transform.localRotation = this._orignalRotation;
                }
                break;
            case ACTION_TYPE_DEAD:
                break;
            case ACTION_TYPE_AI_ATTACK:
                // Tilts +1 degree per frame on frames 0 to 5 and -1 on frames 6 to 10, a net of +6
                // - 5 = +1 degree, which the restore at frame 11 discards.
                if (this.actionFrame <= 10)
                {
                    if (this.actionFrame <= 5)
                    {
                        base.transform.Rotate(new Vector3(0f, 0f, 1f), 1f);
                    }
                    else
                    {
                        base.transform.Rotate(new Vector3(0f, 0f, 1f), -1f);
                    }
                }
                else
                {
                    base.transform.localPosition = this._orignalPosition;
                    base.transform.localRotation = this._orignalRotation;
                    this.actionType = 0;
                }
                break;
            case ACTION_TYPE_ATTACK:
                // Mirror of AI_ATTACK, tilting the other way first.
                if (this.actionFrame <= 10)
                {
                    if (this.actionFrame <= 5)
                    {
                        base.transform.Rotate(new Vector3(0f, 0f, 1f), -1f);
                    }
                    else
                    {
                        base.transform.Rotate(new Vector3(0f, 0f, 1f), 1f);
                    }
                }
                else
                {
                    base.transform.localPosition = this._orignalPosition;
                    base.transform.localRotation = this._orignalRotation;
                    this.actionType = 0;
                }
                break;
        }
        // Keeps counting while idle; only TriggerAction resets it.
        this.actionFrame++;
    }

    public void TriggerAction(int type)
    {
        switch (type)
        {
            case ACTION_TYPE_SCALE_BIG:
                // Enlarges the character sprite to 110% of its Start scale; unlike the timed
                // actions, this leaves actionType as it was.
                this._characterSprite.transform.localScale = new Vector3(this._orignalScale.x * 1.1f, this._orignalScale.y * 1.1f, this._orignalScale.z * 1.1f);
                // Dots are created only once, so a repeated SCALE_BIG only rescales. They start at
                // the corners of a 139 by 99 box, (0,0), (0,99), (139,99) and (139,0), each
                // heading toward the next corner, so they circle the frame clockwise.
                if (this._focusDot1 == null)
                {
                    this._focusDot1 = (UnityEngine.Object.Instantiate(this.focusDot) as GameObject);
                    this._focusDot1.transform.parent = base.transform;
                    this._focusDot1.transform.localPosition = new Vector3(0f, 0f, -1f);
                    this._focusDot1.transform.localScale = new Vector3(1f, 1f, 1f);
                    CharacterFocusDot characterFocusDot = (this._focusDot1.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot);
                    characterFocusDot.SetDirection(CharacterFocusDot.DIRECTION_UP);
                    this._focusDot2 = (UnityEngine.Object.Instantiate(this.focusDot) as GameObject);
                    this._focusDot2.transform.parent = base.transform;
                    this._focusDot2.transform.localPosition = new Vector3(0f, 99f, -1f);
                    this._focusDot2.transform.localScale = new Vector3(1f, 1f, 1f);
                    characterFocusDot = (this._focusDot2.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot);
                    characterFocusDot.SetDirection(CharacterFocusDot.DIRECTION_RIGHT);
                    this._focusDot3 = (UnityEngine.Object.Instantiate(this.focusDot) as GameObject);
                    this._focusDot3.transform.parent = base.transform;
                    this._focusDot3.transform.localPosition = new Vector3(139f, 99f, -1f);
                    this._focusDot3.transform.localScale = new Vector3(1f, 1f, 1f);
                    characterFocusDot = (this._focusDot3.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot);
                    characterFocusDot.SetDirection(CharacterFocusDot.DIRECTION_DOWN);
                    this._focusDot4 = (UnityEngine.Object.Instantiate(this.focusDot) as GameObject);
                    this._focusDot4.transform.parent = base.transform;
                    this._focusDot4.transform.localPosition = new Vector3(139f, 0f, -1f);
                    this._focusDot4.transform.localScale = new Vector3(1f, 1f, 1f);
                    characterFocusDot = (this._focusDot4.GetComponent(typeof(CharacterFocusDot)) as CharacterFocusDot);
                    characterFocusDot.SetDirection(CharacterFocusDot.DIRECTION_LEFT);
                }
                break;
            case ACTION_TYPE_SCALE_NORMAL:
                // Removes the dots and returns to the Start transform; the recorded SCALE_NORMAL
                // type has no per-frame behaviour in Update.
                if (this._focusDot1 != null)
                {
                    UnityEngine.Object.Destroy(this._focusDot1);
                    UnityEngine.Object.Destroy(this._focusDot2);
                    UnityEngine.Object.Destroy(this._focusDot3);
                    UnityEngine.Object.Destroy(this._focusDot4);
                }
                this.Reset();
                this.actionType = type;
                this.actionFrame = 0;
                break;
            case ACTION_TYPE_SHAKE_ATTCK:
                this.actionType = type;
                this.actionFrame = 0;
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK:
                this.actionType = type;
                this.actionFrame = 0;
                break;
            case ACTION_TYPE_DEAD:
                // Dims the sprite to dark grey; MarkAsChanged below makes NGUI redraw it.
                // actionType is not touched, so a running timed action still finishes and restores
                // the transform.
                this._characterSprite.color = new Color(0.1f, 0.1f, 0.1f);
                if (this._focusDot1 != null)
                {
                    UnityEngine.Object.Destroy(this._focusDot1);
                    UnityEngine.Object.Destroy(this._focusDot2);
                    UnityEngine.Object.Destroy(this._focusDot3);
                    UnityEngine.Object.Destroy(this._focusDot4);
                }
                this.Reset();
                this._characterSprite.MarkAsChanged();
                // Shows the KO badge at its saved scale and hides the attack marker by collapsing
                // it to zero scale.
                this._koSprite.transform.localScale = this._orignalKOScale;
                this._attackSprite.transform.localScale = new Vector3(0f, 0f, 0f);
                break;
            case ACTION_TYPE_ATTACK:
                this.actionType = ACTION_TYPE_ATTACK;
                this.actionFrame = 0;
                break;
            case ACTION_TYPE_AI_ATTACK:
                this.actionType = ACTION_TYPE_AI_ATTACK;
                this.actionFrame = 0;
                break;
            case ACTION_TYPE_DEATTACK:
                // Hides the attack marker through alpha, leaving its scale unchanged.
                this._attackSprite.alpha = 0f;
                this._attackSprite.MarkAsChanged();
                break;
            case ACTION_TYPE_SHAKE_BE_ATTCK_SMALL:
                // Reuses the SHAKE_BE_ATTCK animation but starts the counter at 3, so the jitter
                // covers frames 3 to 10, 8 frames instead of 11.
                this.actionType = ACTION_TYPE_SHAKE_BE_ATTCK;
                this.actionFrame = 3;
                break;
        }
    }
}
