/*
 * Fills the stage intro panel with the current level number and its goal, worded according to the
 * play mode.
 */
using UnityEngine;

public class StagePlayPanel : MonoBehaviour {
	
	private UILabel _stageLabel;
	private UILabel _stageTargetLabel;
	
	// Use this for initialization
	void Start () {
		_stageLabel = (transform.FindChild("Level-Label").GetComponent(typeof(UILabel)) as UILabel);
		
		_stageTargetLabel = (transform.FindChild("LevelTarget-Label").GetComponent(typeof(UILabel)) as UILabel);
		_stageLabel.text = "LEVEL " + UserManager.GetInstance().Stage.ToString();
		// Time mode states the limit in seconds and step mode states it in moves; any other mode
		// leaves the target label as the prefab set it.
		if(StageManager.GetInstance().GetStagePlayMode() == StageManager.STAGE_PLAY_MODE_TIME){
			_stageTargetLabel.text = "Break all the glasses in " + StageManager.GetInstance().StageTimeLimit()+ " seconds.";
		}else if(StageManager.GetInstance().GetStagePlayMode() == StageManager.STAGE_PLAY_MODE_STEP){
			_stageTargetLabel.text = "Break all the glasses in " + StageManager.GetInstance().StageStepLimit() + " moves.";
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
