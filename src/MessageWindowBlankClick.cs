using UnityEngine;

/// <summary>
/// Click on the window's blank area only logs, with no other action.
/// </summary>
public class MessageWindowBlankClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
		Debug.Log("MessageWindowBlankClick  enter");
	}
}
