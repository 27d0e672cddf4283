using UnityEngine;

/// <summary>
/// The stage-complete mark of the game view: shown when the score reaches the target
/// (GameView.AddScore), hidden when a stage starts (GameEngine.GameStart). The instance is set in
/// Awake so it stays reachable while the mark is hidden.
/// </summary>
public class StageCompletePanel : MonoBehaviour
{
	private static StageCompletePanel _instance;

	void Awake()
	{
		_instance = this;
	}

	public static StageCompletePanel GetInstance()
	{
		return _instance;
	}

	public void Show(bool show)
	{
		Debug.Log("StageCompletePanel  Show=" + show);
		gameObject.active = show;
	}
}
