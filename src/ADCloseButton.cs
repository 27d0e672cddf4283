using UnityEngine;

public class ADCloseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Does nothing when no popup is open; shown count is unchanged.
	/// </summary>
	void OnClick()
	{
		HomeADManager.GetInstance().CloseHomeAD();
	}

}
