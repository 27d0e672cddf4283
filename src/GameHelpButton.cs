/*
 * Receives clicks for this element but takes no action on them.
 */
using UnityEngine;

public class GameHelpButton : MonoBehaviour {

	void OnClick(){
	}
}
