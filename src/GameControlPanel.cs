/*
 * Switches the HUD between a time-limit display and a step-limit display by toggling two assigned
 * objects. _instance is set in Awake, so other components can reach it from their Start.
 */
using UnityEngine;

public class GameControlPanel : MonoBehaviour {

    static private GameControlPanel _instance;

	// Use this for initialization
    void Awake()
    {
        _instance = this;

        Debug.Log("GameControlPanel  Start   instance=" + _instance);
	}

	
	// Update is called once per frame
	void Update () {

	}

    static public GameControlPanel GetInstance()
    {
        Debug.Log("GameControlPanel  GetInstance   instance=" + _instance);
        return _instance;
    }
	

    public GameObject timeLeft;
    public GameObject stepLfet;

    public void TimeMode()
    {

        // Each mode sets both the active flag and the scale, so the hidden object is inactive and
        // also collapsed to zero size.
        timeLeft.active = true;
        timeLeft.transform.localScale = new Vector3(1, 1, 1);
        stepLfet.active = false;
        stepLfet.transform.localScale = new Vector3(0, 0, 0);
    }

    public void StepMode()
    {
        timeLeft.active = false;
        timeLeft.transform.localScale = new Vector3(0, 0, 0);
        stepLfet.active = true;
        stepLfet.transform.localScale = new Vector3(1, 1, 1);
    }

}
