// Stand-in for the NGUI widget library (outside code, not in this repository): the widgets hold
// what they would draw (text, sprite name, color, fill) and draw nothing; the start program's
// text view reads them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int changes;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void MarkAsChanged()
	{
		changes++;
	}

	public void MakePixelPerfect()
	{
		changes++;
	}
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

// NGUI's stock button script: a click sends functionName to target.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
