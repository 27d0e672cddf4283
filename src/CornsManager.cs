/*
 * Rolls a random coin reward within ±20% of ten per level; level 5 gives 40 to 59, because the
 * integer upper bound is excluded.
 */
using UnityEngine;

public class CornsManager {
	
	private const int CORNS_PER_LEVEL = 10;
	
	
	public CornsManager() {
	}
	
	public static int LevelToCorns(int heroID, int level) {
		int baseCorns = level * CORNS_PER_LEVEL;
		
		int left = (int) (baseCorns * 0.8f);
		int right = (int) (baseCorns * 1.2f);
		
		return  Random.Range(left, right);
	}
}
