using UnityEngine;

/// <summary>
/// The game's text by id, in English.
/// </summary>
public class LangManager
{
	private static LangManager _instance = null;

	private LangManager()
	{
	}

	public static LangManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new LangManager();
		}
		return _instance;
	}

	/// <summary>
	/// 0x17 to 0x1d name the hero types (CharacterTypeLabel); 0x29 is the prefix of the combo
	/// count (ComboLabel). Any other id gives an empty string.
	/// </summary>
	public string GetString(int id)
	{
		switch(id)
		{
			case 0x17:
				return "Metal";
			case 0x18:
				return "Wood";
			case 0x19:
				return "Water";
			case 0x1a:
				return "Fire";
			case 0x1b:
				return "Stone";
			case 0x1c:
				return "Black";
			case 0x1d:
				return "Light";
			case 0x29:
				return "Combo ";
		}
		Debug.Log("LangManager  no string for id=" + id);
		return string.Empty;
	}
}
