using UnityEngine;

/// <summary>
/// The hero roster: one hero for each hero type 1 to 7 (GameEngine's fire, water, metal, wood,
/// stone, black, light), named by its sprite name.
/// </summary>
public class HeroManager
{
	private static HeroManager _instance = null;

	private static string[] HERO_NAMES = {
		"HeroFire", "HeroWater", "HeroMetal", "HeroWood", "HeroStone", "HeroBlack", "HeroLight"
	};

	private HeroVO[] _heroes;

	private HeroManager()
	{
		_heroes = new HeroVO[HERO_NAMES.Length];
		for(int i = 0; i < HERO_NAMES.Length; i++)
		{
			HeroVO hero = new HeroVO();
			hero.HeroID = i + 1;
			hero.HeroType = i + 1;
			hero.Name = HERO_NAMES[i];
			hero.Image = HERO_NAMES[i];
			_heroes[i] = hero;
		}
	}

	public static HeroManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new HeroManager();
		}
		return _instance;
	}

	/// <summary>
	/// The hero whose Name is the given sprite name, or null.
	/// </summary>
	public HeroVO GetHeroByName(string name)
	{
		for(int i = 0; i < _heroes.Length; i++)
		{
			if(_heroes[i].Name == name)
			{
				return _heroes[i];
			}
		}
		Debug.Log("HeroManager  no hero named " + name);
		return null;
	}
}
