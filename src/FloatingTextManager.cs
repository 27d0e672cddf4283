/*
 * Spawns a floating-text prefab under a given parent at a local position and styles its
 * "textLabel" child according to the message's first character. GetInstance exposes the component
 * registered in Start. Both DisplayTextAt overloads share the same styling path. The first also
 * applies a uniform scale and passes a vertical speed to the prefab's FloatingText component. The
 * second uses unit scale and leaves FloatingText untouched. _currentText only ever refers to the
 * most recently spawned object.
 */
using UnityEngine;

public class FloatingTextManager : MonoBehaviour {

    public GameObject floatingTextPrefab;
    public UIFont _numberFont;
    public UIFont _messageFont;

    /// <summary>
    /// Assigned in Start, so GetInstance returns null until that has run, and a later instance
    /// replaces the earlier one.
    /// </summary>
    static private FloatingTextManager _instance;

    private GameObject _currentText;

    // Use this for initialization
    void Start()
    {
        _instance = this;
    }
	
    static public FloatingTextManager GetInstance()
    {
        return _instance;
    }

    public void DisplayTextAt(Transform parent, float x, float y, string message, float scale, float floatSpeed)
    {
        _currentText = Instantiate(floatingTextPrefab) as GameObject;
        _currentText.transform.parent = parent;
        _currentText.transform.localScale = new Vector3(scale, scale, scale);

        // x and y are relative to the parent, while z is fixed at -2 in the parent's local space.
        _currentText.transform.localPosition = new Vector3(x, y, -2f);
        FloatingText ft = _currentText.GetComponent( typeof (FloatingText)) as FloatingText;
        ft.SetYStep(floatSpeed);

        UILabel label;
        label = _currentText.transform.FindChild("textLabel").GetComponent(typeof(UILabel)) as UILabel;
        label.text = message;
        // The prefix picks the style. "+5" is green with the number font, "-3" is red with the
        // number font, and anything else, including an empty string, is yellow with the message
        // font.
        if (message.StartsWith("+"))
        {
            label.color = new Color(0f, 1f, 0f, 1f);
            label.font = _numberFont;
            // This runs after the font is assigned, so the resize uses the newly chosen font.
            label.MakePixelPerfect();
        }
        else if (message.StartsWith("-"))
        {
            label.color = new Color(1f, 0f, 0f, 1f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else
        {
            label.color = new Color(1f, 1f, 0f, 1f);
            label.font = _messageFont;
            label.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Unlike the overload above, this one never calls SetYStep, so the prefab keeps its own speed.
    /// </summary>
    public void DisplayTextAt(Transform parent, float x, float y, string message)
    {
        _currentText = Instantiate(floatingTextPrefab) as GameObject;
        _currentText.transform.parent = parent;
        _currentText.transform.localScale = new Vector3(1,1,1);

        _currentText.transform.localPosition = new Vector3(x, y, -2f);
        UILabel label;
        label = _currentText.transform.FindChild("textLabel").GetComponent(typeof(UILabel)) as UILabel;
        label.text = message;
        if (message.StartsWith("+"))
        {
            label.color = new Color(0f, 1f, 0f, 1f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else if (message.StartsWith("-"))
        {
            label.color = new Color(1f, 0f, 0f, 1f);
            label.font = _numberFont;
            label.MakePixelPerfect();
        }
        else
        {
            label.color = new Color(1f, 1f, 0f, 1f);
            label.font = _messageFont;
            label.MakePixelPerfect();
        }

    }
	
}
