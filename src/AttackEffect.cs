/*
 * Launches an element projectile between two battle rows. The instance registers itself in Start
 * and is reached through GetInstance; both public wrappers call one worker, which picks a prefab
 * by element type, parents it under the UI camera and passes coordinates and attack data to its
 * BuletScript, which animates and removes itself.
 */
using UnityEngine;

public class AttackEffect : MonoBehaviour {

	public GameObject attackEffectFirePrefab;
	public GameObject attackEffectWaterPrefab;
	public GameObject attackEffectMetalPrefab;
	public GameObject attackEffectStonePrefab;
	public GameObject attackEffectWoodPrefab;
	public GameObject attackEffectBlackPrefab;
	public GameObject attackEffectLightPrefab;
	

	/// <summary>
	/// Set in Start, so GetInstance returns null until this component has started.
	/// </summary>
	private static AttackEffect _instance = null;
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	public static AttackEffect GetInstance() {
		return _instance;
	}

	private void InvokeAttackingEffectExt(int fromIndex, int toIndex, int type, bool magic, int damageAmt) {
		int startX, startY, endX, endY;
		
		// magic selects the direction: true flies from x = -435 to 380, false from 380 to -435.
		if (magic) {
			startX 	= -435;
			endX	= 380;
		} else {
			startX	= 380;	
			endX 	= -435;
		}
		
		// Rows are 90 units apart from y = 200, so index 0 gives 200 and index 2 gives 20.
		startY	= 200 - fromIndex * 90;
		endY 	= 200 - toIndex * 90;
		
		GameObject node = null;
		
		switch (type) {
		case 1:
			node =(GameObject)Instantiate(attackEffectFirePrefab);
            break;
		case 2:
			node =(GameObject)Instantiate(attackEffectWaterPrefab);
			break;
		case 3:
			node =(GameObject)Instantiate(attackEffectMetalPrefab);
			break;
		case 4:
			break;
		case 5:
			node =(GameObject)Instantiate(attackEffectStonePrefab);
			break;
		case 6:
			node =(GameObject)Instantiate(attackEffectBlackPrefab);
			break;
		case 7:
			node =(GameObject)Instantiate(attackEffectLightPrefab);
			break;
		}
		
		// Type 4 and any type outside 1 to 7 leave node null, so no projectile appears.
		if (node == null) {
            return;
		}
		
		node.transform.parent = UIManager.GetInstance().GetCamera().transform;
		node.transform.localScale = new Vector3(1, 1, 1);
		
		BuletScript buletScript = node.GetComponent(typeof(BuletScript)) as BuletScript;
		
        // Without this call _moving stays false, and the bullet skips its flight, shrinks and
        // destroys itself after about 20 frames.
        buletScript.SetStartPosition(startX, startY, endX, endY, toIndex);
        buletScript.SetAttackData(damageAmt, magic, type);
	}
	
	//////////////////////
	// AI 攻击1P
	//////////////////////
	public void InvokeAttackingEffect(int fromIndex, int toIndex, int type, int damageValue) {
		InvokeAttackingEffectExt(fromIndex, toIndex, type, true, damageValue);
	}
	
	//////////////////////
	// 1P 攻击 AI
	//////////////////////
	public void InvokeBeAttackingEffect(int fromIndex, int toIndex, int type, int damageValue) {
		InvokeAttackingEffectExt(fromIndex, toIndex, type, false, damageValue);
	}	
	
	//////////////////////
	// 2P(AI) 要攻击了
	//////////////////////
	public void InvokeAttackEffect(int index, int type) {
		
	}	
	
	//////////////////////
	// 1P 要被攻击了
	//////////////////////
	public void InvokeBeAttackEffect(int index, int type) {
		
	}	
}
