using UnityEngine;

/// <summary>
/// The hint marker. Show puts it on a cell of the game panel, turned toward the direction of the
/// move (GameEngine.HINT_DRECTION_*), and shows it. It must sit under the game
/// panel (Anchor/GamePanel of GameEngine), whose local positions GameEngine.GetCubePosition gives.
/// The marker is drawn pointing up.
/// </summary>
public class GameHint : MonoBehaviour
{
	private const float HINT_Z = -2f;

	private static GameHint _instance;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		// Hidden until the first hint.
		gameObject.active = false;
	}

	public static GameHint GetInstance()
	{
		return _instance;
	}

	public void Show(int x, int y, int direction)
	{
		Debug.Log("GameHint  Show  x=" + x + ",y=" + y + " direction=" + direction);
		Vector3 pos = GameEngine.GetInstance().GetCubePosition(x, y);
		transform.localPosition = new Vector3(pos.x, pos.y, HINT_Z);

		float angle = 0f;
		switch(direction)
		{
			case GameEngine.HINT_DRECTION_UP:
				angle = 0f;
				break;
			case GameEngine.HINT_DRECTION_LEFT:
				angle = 90f;
				break;
			case GameEngine.HINT_DRECTION_DOWN:
				angle = 180f;
				break;
			case GameEngine.HINT_DRECTION_RIGHT:
				angle = 270f;
				break;
		}
		transform.localRotation = Quaternion.Euler(0f, 0f, angle);

		gameObject.active = true;
	}
}
