using UnityEngine;

public class HighScoreValueLabel : MonoBehaviour {
	
	private UILabel _label;
	// Use this for initialization
	void Start () {
		// Caches this object's UILabel; nothing in this class writes to it.
		_label = transform.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
