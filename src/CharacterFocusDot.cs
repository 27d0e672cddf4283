/*
 * Moves a dot around the edge of a 139 by 99 local rectangle at speed units per frame, turning at
 * each corner: up the left edge, right along the top, down the right edge and left along the
 * bottom. SetDirection picks the starting leg, and Update then changes direction by itself. Until
 * Start sets speed to 3, the step is zero.
 */
using UnityEngine;

public class CharacterFocusDot : MonoBehaviour
{
    public const int DIRECTION_UP = 1;
    public const int DIRECTION_DOWN = 2;
    public const int DIRECTION_RIGHT = 3;
    public const int DIRECTION_LEFT = 4;
    /// <summary>
    /// 0 until SetDirection is called; Update leaves the dot still for any value outside 1 to 4.
    /// </summary>
    private int direction;
    private float speed;

    private void Start()
    {
        this.speed = 3f;
    }

    public void SetDirection(int d)
    {
        this.direction = d;
    }

    private void Update()
    {
        switch (this.direction)
        {
            case DIRECTION_UP:
                // Snaps to y = 99 once within one step of it, so the top edge is reached exactly;
                // from y = 97 the next frame lands on 99 and turns right.
                if (base.transform.localPosition.y >= 99f - this.speed)
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x, 99f, base.transform.localPosition.z);
                    this.direction = DIRECTION_RIGHT;
                }
                else
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y + this.speed, base.transform.localPosition.z);
                }
                break;
            case DIRECTION_RIGHT:
                if (base.transform.localPosition.x >= 139f - this.speed)
                {
                    base.transform.localPosition = new Vector3(139f, base.transform.localPosition.y, base.transform.localPosition.z);
                    this.direction = DIRECTION_DOWN;
                }
                else
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x + this.speed, base.transform.localPosition.y, base.transform.localPosition.z);
                }
                break;
            case DIRECTION_DOWN:
                // The down and left legs test for having passed 0 instead of being within a step:
                // from y = 99 the dot reaches 0, then -3, and only the frame after is set back to
                // 0 and turned left.
                if (base.transform.localPosition.y < 0f)
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x, 0f, base.transform.localPosition.z);
                    this.direction = DIRECTION_LEFT;
                }
                else
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y - this.speed, base.transform.localPosition.z);
                }
                break;
            case DIRECTION_LEFT:
                if (base.transform.localPosition.x < 0f)
                {
                    base.transform.localPosition = new Vector3(0f, base.transform.localPosition.y, base.transform.localPosition.z);
                    this.direction = DIRECTION_UP;
                }
                else
                {
                    base.transform.localPosition = new Vector3(base.transform.localPosition.x - this.speed, base.transform.localPosition.y, base.transform.localPosition.z);
                }
                break;
        }
    }
}
