using UnityEngine;

/// <summary>
/// The hammer marker. GameCubeBackground moves it onto the chosen cell, and GameEngine.ChuiMode
/// parks it off the board at y 2000 when the hammer mode ends. The instance is set in Awake.
/// </summary>
public class ChuiScript : MonoBehaviour
{
	private static ChuiScript _instance;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		// Off the board until the hammer is used, where ChuiMode = false puts it.
		transform.localPosition = new Vector3(0, 2000, -2);
	}

	public static ChuiScript GetInstance()
	{
		return _instance;
	}
}
