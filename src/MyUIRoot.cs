using UnityEngine;

/// <summary>
/// The layout is designed for 768x1136 (BackgroundPanel's size) and fitted to the screen width.
/// UIOffsetY is how far a taller screen shifts the centered layout: half the extra height, in
/// layout units. It is 0 at the design size and on screens that are not taller.
/// </summary>
public class MyUIRoot : MonoBehaviour
{
	private const float DESIGN_WIDTH = 768f;
	private const float DESIGN_HEIGHT = 1136f;

	private static MyUIRoot _instance;

	void Awake()
	{
		_instance = this;
	}

	public static MyUIRoot GetInstance()
	{
		return _instance;
	}

	public float UIOffsetY
	{
		get
		{
			if(Screen.width <= 0)
			{
				return 0f;
			}
			// The screen height in layout units once the width is fitted to 768.
			float height = Screen.height * DESIGN_WIDTH / Screen.width;
			float offset = (height - DESIGN_HEIGHT) / 2f;
			if(offset < 0f)
			{
				offset = 0f;
			}
			return offset;
		}
	}
}
