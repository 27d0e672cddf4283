using UnityEngine;

/// <summary>
/// The stage selection panel. A planet holds STAGE_NUM_PER_PLANET stages (GameView opens the world
/// view at the first stage of each), and four planets make the last stage. The instance is set in
/// Awake so StageManager finds it while the panel's view is hidden.
/// </summary>
public class StagePanel : MonoBehaviour
{
	public const int STAGE_NUM_PER_PLANET = 8;

	public int _stageNumPerPlanet = STAGE_NUM_PER_PLANET;

	private static StagePanel _instance;

	void Awake()
	{
		_instance = this;
	}

	public static StagePanel GetInstance()
	{
		return _instance;
	}
}
