/*
 * Scrolls the parent UI panel upward at a fixed speed and moves its clip range the opposite way,
 * so the visible window stays put while the content rolls through it. ScrollFromStart resets the
 * panel and starts the scroll, and Update advances it until the panel reaches a set height. Start
 * must run first because it caches the panel and its origin.
 */
using UnityEngine;

public class AutoScrollLabel : MonoBehaviour {

	static private AutoScrollLabel _instance;
	private float scrollSpeed = 20f;
	/// <summary>
	/// Local y at which scrolling stops; Update clamps the panel to this value.
	/// </summary>
	private float scrollYLevel = 2624f;
	private bool scrolling = false;
	private Vector3 _panelOrigPosition;
	private UIPanel _panel;
	private float _origClipY;
	private float _yGap;
	// Use this for initialization
	void Start () {
		_instance = this;
		_panelOrigPosition = transform.parent.localPosition;
		_panel = transform.parent.GetComponent(typeof(UIPanel)) as UIPanel;
		_origClipY = _panel.clipRange.y;
		_yGap = _panelOrigPosition.y - _origClipY;
	}
	
	// Update is called once per frame
	void Update () {
		if(scrolling == true){
			if(transform.parent.localPosition.y > scrollYLevel){
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, scrollYLevel, transform.parent.localPosition.z);
				_panel.clipRange = new Vector4(_panel.clipRange.x, _origClipY - (scrollYLevel - _panelOrigPosition.y),_panel.clipRange.z, _panel.clipRange.w);
				scrolling = false;
			}else{
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y + scrollSpeed * Time.deltaTime, transform.parent.localPosition.z);
				// Clip y drops by exactly the distance moved, so after the panel rises 20 units
				// the clip y is the original value minus 20.
				_panel.clipRange = new Vector4(_panel.clipRange.x, _origClipY - (transform.parent.localPosition.y - _panelOrigPosition.y),_panel.clipRange.z, _panel.clipRange.w);
			}
		}
	}

	static public AutoScrollLabel GetInstance(){
		return _instance;
	}

	public void ScrollFromStart(){
		transform.parent.localPosition = _panelOrigPosition;
		_panel.clipRange = new Vector4(_panel.clipRange.x, _origClipY ,_panel.clipRange.z, _panel.clipRange.w);
		scrolling = true;
	}
}
