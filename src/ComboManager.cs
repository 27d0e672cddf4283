using UnityEngine;

/// <summary>
/// The combo count: the successful swaps in a row. A wrong swap (one that broke nothing,
/// GameEngine.ReSwitch) ends it.
/// </summary>
public class ComboManager
{
	private static ComboManager _instance = null;

	private int _combo = 0;

	private ComboManager()
	{
	}

	public static ComboManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new ComboManager();
		}
		return _instance;
	}

	public int GetCombo()
	{
		return _combo;
	}

	/// <summary>
	/// A swap that broke jewels adds one to the combo.
	/// </summary>
	public void Right()
	{
		_combo++;
		Debug.Log("ComboManager  Right  combo=" + _combo);
	}

	/// <summary>
	/// A swap that broke nothing ends the combo.
	/// </summary>
	public void Wrong()
	{
		Debug.Log("ComboManager  Wrong  combo was " + _combo);
		_combo = 0;
	}
}
