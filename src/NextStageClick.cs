using UnityEngine;

/// <summary>
/// On GameView's next-stage panel. SetStage fills "LEVEL n" on the panel's Level-Label child and
/// leaves the panel waiting; a click scales the panel out and, when the tween ends,
/// GameView.OnNextStagePanelFadeOutComplete starts the game.
/// </summary>
public class NextStageClick : MonoBehaviour
{
	private int _stage = 0;
	private UILabel _label;
	private bool _waiting = false;

	/// <summary>
	/// The same near-zero scale GameView hides its panels with.
	/// </summary>
	private Vector3 scaleToAmt = new Vector3(0.001f, 0.001f, 0.001f);

	public void SetStage(int stage)
	{
		_stage = stage;
		// Looked up here, as GameView may call this before Start.
		if(_label == null)
		{
			_label = transform.FindChild("Level-Label").GetComponent(typeof(UILabel)) as UILabel;
		}
		_label.text = "LEVEL " + _stage;
		_waiting = true;
		Debug.Log("NextStageClick  SetStage  stage=" + _stage);
	}

	void OnClick()
	{
		// One click per SetStage, so the game is started only once.
		if(!_waiting)
		{
			return;
		}
		_waiting = false;

		Debug.Log("NextStageClick  OnClick  stage=" + _stage);
		GameView gameView = GameView.GetInstance();
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scaleToAmt, "time", gameView.tweenOutTime, "islocal", true, "onComplete", "OnNextStagePanelFadeOutComplete", "onCompleteTarget", gameView.gameObject));
	}
}
