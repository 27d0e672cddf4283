/*
 * Singleton step counter shown in _label. InitStep sets it, and NextStep lowers it by one unless
 * timed mode is active.
 */
using UnityEngine;

public class StepPanel : MonoBehaviour {


	private static StepPanel _instance = null;
	
	private int _step = 0;
	
	public UILabel _label;
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static StepPanel GetInstance()
	{
		return _instance;		
	}
	
	public void InitStep(int step)
	{
		_step = step;
		_label.text = _step.ToString();
	}
	
	public void NextStep()
	{
		if(StageManager.GetInstance().IsTimePlayMode())
		{
			return;
		}
		
		_step--;
		_label.text = _step.ToString();
		
		// Starting from 1, one NextStep gives 0 and fails the game. Each further call goes
		// negative and calls GameFailed again.
		if(_step <= 0)
		{
			Debug.Log("Step panel    game over");
			GameEngine.GetInstance().GameFailed();
		}		
	}
	
	public int Step
	{
		get{return _step;}
	}
}
