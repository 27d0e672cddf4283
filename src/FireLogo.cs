/*
 * Plays a startup logo by spawning one dot per logo point on staggered frames, each flying to its
 * target. It then ramps all the dots down and loads scene 1 once no dot objects remain.
 * frame_index drives the whole sequence, and releasing a touch before the ramp-down skips straight
 * to scene 1.
 */
using UnityEngine;

public class FireLogo : MonoBehaviour {

	private const int DELAY_FRAME_COUNT = 30;
	private const int LAST_FRAME_COUNT = 100;
	private const int DOT_TIME_GAPE_BY_FRAME = 5;
	private const float START_Y_POSITION = -7f;
	private const float START_X_POSITION = -3f;
	public GameObject logoDotPrefab;
	private GameObject[] logoDots;
	/// <summary>
	/// Starts negative so the first 30 frames only count up as a delay.
	/// </summary>
	private int frame_index = -DELAY_FRAME_COUNT;
	private bool rampDown = false;
	
	// Use this for initialization
	void Start () {
		logoDots = new GameObject[StartUPLogo.LOGO_DOTS_NUM];
	}
	
	// Update is called once per frame
	void Update () {
	
		if(frame_index <=0 ){
			frame_index++;
			return;
		}

		// A dot spawns on every fifth frame from 5 up to 5 times the dot count, and frame 10 fills
		// slot 1.
		if(frame_index <= (DOT_TIME_GAPE_BY_FRAME * StartUPLogo.LOGO_DOTS_NUM)  && frame_index % DOT_TIME_GAPE_BY_FRAME ==0){
			GameObject newCube = (GameObject)Instantiate(logoDotPrefab);
			logoDots[frame_index / DOT_TIME_GAPE_BY_FRAME - 1] = newCube;
			DotMoveTo _moveTo = newCube.GetComponent(typeof(DotMoveTo)) as DotMoveTo;
			_moveTo.SetTarget(StartUPLogo.logoDotsPosition[frame_index / DOT_TIME_GAPE_BY_FRAME - 1,0], StartUPLogo.logoDotsPosition[frame_index / DOT_TIME_GAPE_BY_FRAME - 1, 1], 0);
			newCube.transform.localScale = new Vector3(1, 1, 1);
			newCube.transform.localPosition = new Vector3(Random.Range(-START_X_POSITION, START_X_POSITION), START_Y_POSITION, 0);
			
		}

		if(frame_index > (DOT_TIME_GAPE_BY_FRAME * StartUPLogo.LOGO_DOTS_NUM) + LAST_FRAME_COUNT && rampDown == false){

			for(int i =0; i < StartUPLogo.LOGO_DOTS_NUM; i++){
				DotMoveTo _moveTo = logoDots[i].GetComponent(typeof(DotMoveTo)) as DotMoveTo;
				_moveTo.RampDown();
			}
			rampDown = true;
		}

		if(rampDown == true){
			// Spawned copies are found by their clone name; scene 1 loads on the first frame where
			// none is found.
			GameObject _dot = GameObject.Find("LogoDot(Clone)");
			if(_dot == null){
				Debug.Log("Load Level 1");
				Application.LoadLevel(1);
			}
			return;
		}
		frame_index++;

		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				Application.LoadLevel(1);
			}
		}
	}
}
