/*
 * Animates one projectile along a straight path, split by SetStartPosition into 15 equal per-frame
 * steps. Update moves it until it is within one step of the end. It then shrinks the sprite by 10%
 * per frame and, after 21 such frames, spawns an impact effect for its element and destroys
 * itself. The impact is skipped when the magic-effect setting is off.
 */
using UnityEngine;

public class BuletScript : MonoBehaviour {
	
  	private const int FRAME_COUNT = 15;
  	private const int FRAME_COUNT_LAG = 20;
	
	private bool 	_moving;
	private float 	_speedX;
	private float 	_speedY;
	private int 	frameLag;
	private float 	endX;
	private float 	endY;
	private int		_damage;
	private int		_damageIndex;
	private bool	_aiFlag;
	private int		_type;
	private UISprite buletSprite;
	private Vector3	buletSpriteOrigScale;
	

	// Use this for initialization
	void Start () {
		// Start runs before the first Update, after the spawner has already called
		// SetStartPosition, so the sprite scale saved here is what later resets restore.
		frameLag = 0;
		
		Transform buletSpriteTransform = transform.FindChild("BuletSprite");
		
		if (buletSpriteTransform != null) {
			buletSprite = buletSpriteTransform.gameObject.GetComponent(typeof(UISprite)) as UISprite;
			buletSpriteOrigScale = buletSprite.transform.localScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (_moving) {
			// Arrival is tested before moving: when both remaining distances are within one step,
			// the bullet stops where it is, without snapping to endX and endY.
			if ((Mathf.Abs(endX - transform.localPosition.x) <= Mathf.Abs(_speedX)) &&
			    (Mathf.Abs(endY - transform.localPosition.y) <= Mathf.Abs(_speedY))) {
				_moving = false;

  				return;
			}
			
			transform.localPosition = new Vector3(transform.localPosition.x + _speedX, transform.localPosition.y + _speedY, -1.5f);
		} else {
			// The counter reaches 21 before destruction, so the sprite ends near 0.9^21, about 11%
			// of its size.
			frameLag++;
			
			if (buletSprite != null) {
				buletSprite.transform.localScale = new Vector3(buletSprite.transform.localScale.x * 0.9f, buletSprite.transform.localScale.y * 0.9f, buletSprite.transform.localScale.z);
			}
						
			if (frameLag > FRAME_COUNT_LAG) {			
              InvokeAttackEffect();
			
				Destroy(gameObject);
			}
		}
	}
	
	public void InvokeAttackEffect() {
		GameObject node = null;
		
		if (!SettingManager.GetInstance().IsMagicEffectEnable()) {
            return;
		}
		
		// Each type uses its own vertical offset from the bullet's world position and a fixed z of
		// -0.26; types 3 and 4 spawn nothing.
		switch (_type) {
		case 1:
			node =(GameObject)Instantiate(GameEngine.GetInstance().fireAttackEffectPrefab);

			node.transform.position = new Vector3(transform.position.x, transform.position.y - 0.18f, -0.26f);
            break;
		case 2:
			node = (GameObject)Instantiate(GameEngine.GetInstance().waterAttackEffectPrefab);
			
			node.transform.position = new Vector3(transform.position.x, transform.position.y, -0.26f);
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			node = (GameObject)Instantiate(GameEngine.GetInstance().stoneAttackEffectPrefab);
			
			node.transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f, -0.26f);
			break;
		case 6:
			node = (GameObject)Instantiate(GameEngine.GetInstance().blackAttackEffectPrefab);
			
			node.transform.position = new Vector3(transform.position.x, transform.position.y, -0.26f);
			break;
		case 7:
			node = (GameObject)Instantiate(GameEngine.GetInstance().lightAttackEffectPrefab);
			
			node.transform.position = new Vector3(transform.position.x, transform.position.y - 0.24f, -0.26f);
			break;
		}
		
		if (node == null) {
            return;
		}
	}
	
	public void SetStartPosition(float startx, float starty, float endx, float endy, int index) {
		_moving = true;
		
		transform.localPosition = new Vector3(startx, starty, -1.5f);
		
		if (buletSprite != null) {
			buletSprite.transform.localScale = buletSpriteOrigScale;
		}
		
		// Example: going from 380 to -435 gives -54.33 per frame in x. Equal start and end give
		// zero speed, and Update stops the bullet at once.
		_speedX = (endx - startx) / FRAME_COUNT;
		_speedY = (endy - starty) / FRAME_COUNT;
		
		endX = endx;
		endY = endy;
		
		_damageIndex = index;

	}
	
	public void SetAttackData(int damage, bool ai, int type) {
		_damage 	= damage;
		_aiFlag		= ai;
		_type		= type;
	}
}
