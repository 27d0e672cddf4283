/*
 * Flies a coin pickup to the counter at (-275, 440). It rises 2 units per frame for a random 10 to
 * 19 frames, then closes a growing fraction of the remaining distance each frame, spinning after
 * ten of those frames. At frame 100 it adds its ScoreBulet score to the player's coins, plays a
 * sound and destroys itself.
 */
using UnityEngine;

public class CubeBuletScript : MonoBehaviour {
	
  	private const int FLY_FRAMES = 100;
	
	private int 	_frames;
	private float	_targetX;
	private float	_targetY;
	
	private	Vector3	_targetPos;
	private float	_speedFacter;
	private int		_aiIndex;
	
	/// <summary>
	/// The initial 30 is replaced in Start by a random value from 10 to 19.
	/// </summary>
	private int		WAIT_FRAMES = 30;
	
	// Use this for initialization
	void Start () {
		_frames 	= 0;
		_targetY	= 440;
		_targetX	= -275;
		
		WAIT_FRAMES = Random.Range(10, 20);

		_targetPos = new Vector3(_targetX, _targetY, transform.localPosition.z);
		
	}
	
	// Update is called once per frame
	void Update () {
		_frames++;
		
		if (_frames < WAIT_FRAMES) {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2, transform.localPosition.z);
		} else if (_frames < FLY_FRAMES) {
			// The fraction grows by 0.01 per frame and reaches at most 0.90 before frame 100, so
			// the coin never overshoots the target.
			_speedFacter += 0.01f;
			
			float xspeed = (_targetPos.x - transform.localPosition.x) * _speedFacter;
			float yspeed = (_targetPos.y - transform.localPosition.y) * _speedFacter;
			
			transform.localPosition = new Vector3(transform.localPosition.x + xspeed, transform.localPosition.y + yspeed, transform.localPosition.z);
			
			if (_frames > WAIT_FRAMES + 10) {
				transform.Rotate(new Vector3(0, 1, 0), 26);
			}
		} else {
			ScoreBulet scoreBulet = GetComponent(typeof(ScoreBulet)) as ScoreBulet;

			UserManager.GetInstance().AddCorns(scoreBulet.GetScore());
			
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CORNS, 100, 2);

			Destroy(gameObject);
            return;
		}
	}
}
