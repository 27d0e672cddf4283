/*
 * Board tile under the cubes that handles hammer taps. It works out its grid cell from its local
 * position and ignores wall cells. A first press moves the hammer marker to the tile; a second
 * press on the same tile charges the corn cost and reports the cell as destroyed.
 */
using UnityEngine;

public class GameCubeBackground : MonoBehaviour {
	int _xCo;
	int _yCo;
	
	// Use this for initialization
    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnPress(bool press) {
		// Cells are 80 units, and y gives the first coordinate; for example (240,160) gives _xCo 2
		// and _yCo 3.
		_xCo = (int)(transform.localPosition.y / 80);
		_yCo = (int)(transform.localPosition.x / 80);

		if(StageManager.GetInstance().BackgroundBlockWall(_xCo, _yCo)) {
			return;
		}
		
		if(GameEngine.GetInstance().ChuiMode) {
			if(press) {
				if(GameEngine.GetInstance().ChuiX == _xCo && GameEngine.GetInstance().ChuiY == _yCo) {
					DestroyByChui();
					GameEngine.GetInstance().ChuiMode = false;
				} else {
					// The 40-unit offset is half a cell.
					ChuiScript.GetInstance().transform.localPosition = new Vector3(transform.localPosition.x + 40.0f, transform.localPosition.y + 40.0f,-2);
					GameEngine.GetInstance().ChuiX = _xCo;
					GameEngine.GetInstance().ChuiY = _yCo;
				}
			}
		}
	}
	
	void DestroyByChui() {
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BREAK_GLASS, 100, 2);
		GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _xCo, _yCo);
	}
}
