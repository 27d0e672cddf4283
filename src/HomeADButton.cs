using UnityEngine;

public class HomeADButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick()
	{
		Debug.Log ("******Home AD clicked!!******");

		// The popup is destroyed before leaving for the store page, so returning finds it closed.
		HomeADManager.GetInstance().CloseHomeAD();

		Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id="+ 
		                    HomeADManager.GetInstance().targetItunesID+"&mt=8");
	}
}
