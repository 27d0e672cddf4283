using UnityEngine;

/// <summary>
/// The player's settings, read from PlayerPrefs. Each is on unless its key holds 0.
/// </summary>
public class SettingManager
{
	private const string SETTING_BGM = "SettingBGM";
	private const string SETTING_SE = "SettingSE";
	private const string SETTING_MAGIC_EFFECT = "SettingMagicEffect";

	private static SettingManager _instance = null;

	private SettingManager()
	{
	}

	public static SettingManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new SettingManager();
		}
		return _instance;
	}

	public bool IsBGMEnable()
	{
		return PlayerPrefs.GetInt(SETTING_BGM, 1) != 0;
	}

	public bool IsSEEnable()
	{
		return PlayerPrefs.GetInt(SETTING_SE, 1) != 0;
	}

	public bool IsMagicEffectEnable()
	{
		return PlayerPrefs.GetInt(SETTING_MAGIC_EFFECT, 1) != 0;
	}
}
