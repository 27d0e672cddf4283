using UnityEngine;

/// <summary>
/// A dot of the startup logo. It moves to its target over MOVE_FRAMES frames, closing the
/// remaining distance a share at a time, and after RampDown shrinks away and destroys itself
/// (FireLogo loads level 1 once no "LogoDot(Clone)" is left).
/// </summary>
public class DotMoveTo : MonoBehaviour
{
	private const int MOVE_FRAMES = 30;
	private const float RAMP_DOWN_STEP = 0.05f;

	private Vector3 _target;
	private int _framesLeft = 0;
	private bool _rampDown = false;

	void Update()
	{
		if(_framesLeft > 0)
		{
			// 1/n of the remaining distance with n frames left, so the dot lands on the last one.
			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3(
				pos.x + (_target.x - pos.x) / _framesLeft,
				pos.y + (_target.y - pos.y) / _framesLeft,
				pos.z + (_target.z - pos.z) / _framesLeft);
			_framesLeft--;
		}

		if(_rampDown)
		{
			float scale = transform.localScale.x - RAMP_DOWN_STEP;
			if(scale <= 0f)
			{
				Destroy(gameObject);
				_rampDown = false;
				return;
			}
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public void SetTarget(float x, float y, float z)
	{
		_target = new Vector3(x, y, z);
		_framesLeft = MOVE_FRAMES;
	}

	public void RampDown()
	{
		_rampDown = true;
	}
}
