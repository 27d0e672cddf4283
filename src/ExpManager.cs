/*
 * Converts between experience and level. Level L is left once experience reaches 50 × L × (L + 1),
 * so 250 experience is level 2. LevelToExp rolls an experience reward within ±10% of a scaled
 * share of that threshold.
 */
using UnityEngine;

public class ExpManager {
		
	private const float EXP_FACTOR = 0.2f;
	
	public ExpManager() {}
	
	public static int ExpToLevel(int exp) {
		int level = 1;
		
		while (exp >= level * 100 * (level + 1) / 2) {
			level++;
		}
		
		if (level > 100)
			level = 100;
		
		return level;
	}
	
	public static int LevelToExp(int heroID, int level) {
		int baseExp;
		
		float heroFactor;

		// The factor is 1 up to level 20 and falls by 0.01 per level after that, for example 0.7
		// at level 50.
		heroFactor  = 1.2f - level * 1.0f / 100;
	
		
		if (heroFactor  > 1)
			heroFactor  = 1;
		
		baseExp = (int) (EXP_FACTOR * heroFactor  * (level * 100) * (level + 1) / 2);
		
		int left 	= (int) (baseExp * 0.9f);
		int right 	= (int) (baseExp * 1.1f);
		
		return Random.Range(left, right);
	}
	
	public static int LevelToExpEx(int heroID, int level) {
		return level * 100 * (level + 1) / 2 + 1;
	}
	
	public static float ExpToPercent(int exp) {
		int level = 1;
		
		while (exp >= level * 100 * (level + 1) / 2) {
			level++;
		}
		
		if (level > 100)
			return 1;
			
		// Fraction into the current level, measured against the level's own span of level * 100.
		return ((exp * 1.0f - (level - 1) * 100 * (level - 1 + 1) / 2) / (level * 100));
	}
}
