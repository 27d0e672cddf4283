/*
 * Drives one gem on the match board through idle, move, fall and destroy states. It reads grid
 * positions and speeds from the GameEngine singleton and reports landings, drags, clicks and
 * removals back to it. Update runs the per-frame steps: a pending destroy countdown fires the
 * burst effect and any powers, a pending fall waits a few frames before moving, and a move steps
 * the cube toward its cell with a step that keeps growing. OnPress records where a touch began and
 * OnGUI turns the release into a swipe direction. StageManager's chain state for the cube's cell
 * decides whether a hit destroys the cube or only strips a chain.
 */
using UnityEngine;
using System;

public class GameCube : MonoBehaviour {
	/// <summary>
	/// Starting speed multiplier, and also the growth factor that MoveSpeed applies on every read,
	/// so each step is 1.3 times the one before.
	/// </summary>
	const float SPEED_FACTOR_STEP = 1.3f;
	/// <summary>
	/// Update fires the destroy effect and powers this many frames (plus _delayFrames) after
	/// DestroyMe, and removes the cube at the _FALL count (plus _delayFrames).
	/// </summary>
	const int PENDING_DESTROY_FRAME_COUNT       = 2;
	const int PENDING_DESTROY_FRAME_COUNT_FALL  = 7;
	/// <summary>
	/// Number of Update frames between a fall request and the start of movement.
	/// </summary>
	const int PENDING_FALL_FRAME_COUNT          = 3;
	
	/// <summary>
	/// Idle wiggle modes picked at random by CheckSniff; SNIFF_RATE_MAX sets the odds of starting
	/// one.
	/// </summary>
	const int SNIFF_TYPE_NONE       = 0;
	const int SNIFF_TYPE_HOR        = 1;
	const int SNIFF_TYPE_VER        = 2;
	const int SNIFF_TYPE_SCALE      = 3;
	const int SNIFF_TYPE_HOR_SCALE  = 4;
	const int SNIFF_TYPE_VER_SCALE  = 5;
	const int SNIFF_TYPE_ROTATE     = 6;
	const int SNIFF_RATE_MAX        = 10000;
	
	/// <summary>
	/// Swipe directions returned by CheckDirection and passed to NotifyCubeDragged.
	/// </summary>
	public const int TOUCH_DIRECTION_NONE   = 0;
	public const int TOUCH_DIRECTION_UP     = 1;
	public const int TOUCH_DIRECTION_DOWN   = 2;
	public const int TOUCH_DIRECTION_LEFT   = 3;
	public const int TOUCH_DIRECTION_RIGHT  = 4;

    /// <summary>
    /// Power kinds accepted by ChangeToPowerCube and sent back to the engine by InvokePower.
    /// </summary>
    public const int POWER_BOMB             = 1;
    public const int POWER_DESTROY_ROW      = 2;
    public const int POWER_DESTROY_COLUM    = 3;
    public const int POWER_DESTROY_CROSS    = 4;
    public const int POWER_DESTROY_THIS_TYPE = 5;
	
	/// <summary>
	/// Burst effects chosen by _type in InvokeDestroyEffect and DestroyByChui; types 6 and 7 both
	/// use DestroyEffectOri.
	/// </summary>
	public GameObject DestroyEffectRed;
	public GameObject DestroyEffectBlue;
	public GameObject DestroyEffectYellow;
	public GameObject DestroyEffectGreen;
	public GameObject DestroyEffectOri;
	public GameObject DestroyEffectPurple;
	public GameObject DestroyingEffectPrefab;

    public GameObject PowerPrefab;
    public GameObject PowerBombPrefab;
    public GameObject PowerBombTypePrefab;

    public GameObject StrikeEffectPrefab;

	/// <summary>
	/// Current grid cell; while either value is negative, Update does nothing. Falls decrease _xCo.
	/// </summary>
	int _xCo;
	int _yCo;
	
	/// <summary>
	/// Cell of the last landing, -1 until the first one; StartFall reports it as the cell being
	/// left.
	/// </summary>
	int _prevCOX;
	int _prevCOY;

	/// <summary>
	/// Cell captured by DestroyMe, used for powers and the final destroy notice.
	/// </summary>
	int _lastCOX;
	int _lastCOY;
	int _currentPosX;
	int _currentPosY;

	bool _moving;
	/// <summary>
	/// Multiplied up on every MoveSpeed read; StartMove, StartFall and SetOrignalPosition reset it.
	/// </summary>
	float _speedFactor = 1.0f;
	float _moveSpeed;

	bool _falled;

	/// <summary>
	/// Colour 1 to 7; set to 0 once the destroy effect has played.
	/// </summary>
	int _type;
	
	bool _pendingDestroy;
	int _pendingDestroyFrameCount;
	bool _destroying;
	float destroyingShakeFactor = 0.6f;

	bool _pendingFall;
	bool _falling;
	int _pendingFallFrameCount;
	bool _fallingClear;
	int _delayFrames;
	
	/// <summary>
	/// Local position at DestroyMe, restored if a chain absorbs the hit.
	/// </summary>
	Vector3 lastPosition;

	/// <summary>
	/// Idle wiggle state: _sniffHorAmt is the current offset (position units or quaternion z) and
	/// _sniffFlag is its direction.
	/// </summary>
	int _sniff;
	bool _sniffFlag;
	float _sniffHorAmt;
	float _sniffHorAmtMax;
	Vector3 _sniffOriPosition;
	Quaternion _sniffOriRotate;
	Vector3 _sniffOriScale;
	float _sniffRotateAmt;
	float _sniffRotateAmttMax;

	private bool _press;
	/// <summary>
	/// Screen position where the touch began, compared with the release point in OnGUI.
	/// </summary>
	Vector3 _touchStartPosition;
	// Use this for initialization
    void Start()
	{
		// Swap speed; FallOneLevel and FallNLevel replace it with the fall speed.
		_moveSpeed = GameEngine.GetInstance().GetCubeMoveSpeed();

		_pendingDestroy = false;

		_pendingFall = false;
		_falling = false;
		_destroying = false;

		_fallingClear = false;
		
		_press = false;
		
		_prevCOX = -1;
		_prevCOY = -1;

		_sniffOriPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
		// While paused, every countdown and every move freezes.
		if(GameEngine.GetInstance().IsGamePause()) {
			return;
		}
		if(_xCo < 0 || _yCo < 0) {
			return;
		}
		// With _delayFrames 3, the effect and powers fire on the fifth frame and the cube is
		// removed on the tenth. Returning here keeps a doomed cube from falling or moving.
		if(_pendingDestroy) {
            bool chainAbsorbed = false;
            
			_pendingDestroyFrameCount++;
            // Equality, not >=, so the effect and powers fire exactly once.
            if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
                chainAbsorbed = InvokeDestroyEffect(false);

                // 道具
                InvokePower();
			}
            
            // Only true on the frame the effect fired. The cube then stays on the board at its
            // recorded position and the removal step never runs, though powers were already
            // invoked.
            if (chainAbsorbed) {
                // 沒有特效
				_pendingDestroy = false;
				_pendingDestroyFrameCount = 0;
				
				transform.localPosition = lastPosition;
			} else {
				if(_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT_FALL + _delayFrames) {
					NotifyDestroyed();
				}
			}
			return;
		}
		// The counter reaches 3 on the third Update after the request, and only then does movement
		// start.
		if(_pendingFall) {
			_pendingFallFrameCount++;
			if(_pendingFallFrameCount == PENDING_FALL_FRAME_COUNT) {
				StartFall();
				_pendingFall = false;
			}
		}

        // Once NChainedCheckDelay has run, the index reaches 5 on the fifth Update and the cube
        // re-reports itself at its current cell and type.
        if(_pendingNChained) {
            _pendingNChainedIndex ++;
            if(_pendingNChainedIndex > 4) {
                _pendingNChained = false;
                GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);
            }
        }
		
		if (_moving) {
			Vector3 v = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);

			// A cube cleared by FallClear heads for y = -400 instead of its cell.
			if(_fallingClear) {
				v = new Vector3(v.x, -400.0f, v.z);
			}
			// Arrival needs exact equality; the snapping below makes sure it is reached.
			if (transform.localPosition.x == v.x) {
				if (transform.localPosition.y == v.y) {
					_moving = false;
					_falling = false;
					// Only a real landing is reported to the engine and plays the land sound.
					if(!_fallingClear) {
						GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);
						MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_GEM_LAND, 100, 1);
					} else {
						_fallingClear = false;
					}
					// Stored so a later StartFall can report which cell was vacated.
					_prevCOX = _xCo;
					_prevCOY = _yCo;
					if(!_falled) {
						_falled = true;
					}
					return;
				}
			} 
			// On each axis the cube moves one step or snaps to the target when closer than a step.
			// MoveSpeed is read for each comparison and each step, and each read grows the factor,
			// so the step also grows within a frame. z is forced to 0.
			if (transform.localPosition.x != v.x) {
				if (transform.localPosition.x > v.x) {
					if (transform.localPosition.x - v.x < MoveSpeed) {
						transform.localPosition = new Vector3(v.x, transform.localPosition.y, 0.0f);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x - MoveSpeed, transform.localPosition.y, 0.0f);
					}
				} else {
					if (v.x - transform.localPosition.x < MoveSpeed) {
						transform.localPosition = new Vector3(v.x, transform.localPosition.y, 0.0f);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x + MoveSpeed, transform.localPosition.y, 0.0f);
					}
				}
			}
			
			if (transform.localPosition.y != v.y) {
				if (transform.localPosition.y > v.y) {
					if (transform.localPosition.y - v.y < MoveSpeed) {
						transform.localPosition = new Vector3(transform.localPosition.x, v.y, 0.0f);
					} else {
						transform.localPosition =  new Vector3(transform.localPosition.x, transform.localPosition.y - MoveSpeed, 0.0f);
					}
										
				} else {
					if (v.y - transform.localPosition.y < MoveSpeed) {
						transform.localPosition = new Vector3(transform.localPosition.x, v.y, 0.0f);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + MoveSpeed, 0.0f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Idle wiggle; nothing happens while the cube is busy. To start one, a draw from 0 to 9999
	/// must equal _type, which is about 1 in 10000 per call for types 1 to 7.
	/// </summary>
	void CheckSniff() {
		if(_pendingFall || _pendingDestroy || _moving) {
			return;
		}
		switch(_sniff) {
		case SNIFF_TYPE_NONE:
			int i = UnityEngine.Random.Range(0, SNIFF_RATE_MAX);
			if(i == _type) {
				// The int Range excludes its top, so this picks 0 to 6; 0 leaves the cube idle.
				_sniff = UnityEngine.Random.Range(SNIFF_TYPE_NONE, SNIFF_TYPE_ROTATE + 1);
				switch(_sniff) {
				case SNIFF_TYPE_HOR:
					_sniff = SNIFF_TYPE_HOR;
					_sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4.0f;
					_sniffOriPosition = transform.localPosition;
					break;

				case SNIFF_TYPE_VER:
					_sniff = SNIFF_TYPE_VER;
					_sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4.0f;
					_sniffOriPosition = transform.localPosition;
					break;

				case SNIFF_TYPE_SCALE:
					break;
					
				case SNIFF_TYPE_HOR_SCALE:
					break;

				case SNIFF_TYPE_VER_SCALE:
					break;
					
				case SNIFF_TYPE_ROTATE:
					_sniff = SNIFF_TYPE_ROTATE;
					_sniffHorAmt = 0;
					_sniffFlag = true;
					_sniffHorAmtMax = 4.0f;
					_sniffOriRotate = transform.localRotation;
					break;
				}
			}
			break;
		
		case SNIFF_TYPE_HOR:
			// The offset steps by 1 and reverses once it passes ±4, so it swings 0, 1 … 5, back
			// down to -5, then up again.
			if(_sniffFlag) {
				_sniffHorAmt += 1.0f;
				if(_sniffHorAmt > _sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			} else {
				_sniffHorAmt -= 1.0f;
				if(_sniffHorAmt < -_sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			}
			transform.localPosition = new Vector3(_sniffOriPosition.x + _sniffHorAmt, _sniffOriPosition.y, _sniffOriPosition.z);
			// Whole steps from 0 keep the float exact, so each pass through zero is seen; at that
			// point there is a 1 in 4 chance to stop.
			if(_sniffHorAmt == 0) {
				if(UnityEngine.Random.Range(0, 4) == 1) {
					StopSniff();
				}
			}
			break;

		case SNIFF_TYPE_VER:
			if(_sniffFlag) {
				_sniffHorAmt += 1.0f;
				if(_sniffHorAmt > _sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			} else {
				_sniffHorAmt -= 1.0f;
				if(_sniffHorAmt < -_sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			}
			transform.localPosition = new Vector3(_sniffOriPosition.x , _sniffOriPosition.y + _sniffHorAmt, _sniffOriPosition.z);
			if(_sniffHorAmt == 0) {
				if(UnityEngine.Random.Range(0, 4) == 1) {
					StopSniff();
				}
			}
			break;

		case SNIFF_TYPE_SCALE:
			break;

		case SNIFF_TYPE_HOR_SCALE:
			break;

		case SNIFF_TYPE_VER_SCALE:
			break;

		case SNIFF_TYPE_ROTATE:
			if(_sniffFlag) {
				_sniffHorAmt += 0.05f;
				if(_sniffHorAmt > _sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			} else {
				_sniffHorAmt -= 0.05f;
				if(_sniffHorAmt < -_sniffHorAmtMax) {
					_sniffFlag = !_sniffFlag;
				}
			}
			// The offset is added straight to the quaternion's z component.
			transform.localRotation = new Quaternion(_sniffOriRotate.x , _sniffOriRotate.y, _sniffOriRotate.z + _sniffHorAmt, _sniffOriRotate.w);
			// A band check instead of == 0, because repeated 0.05 steps do not land exactly on
			// zero.
			if(_sniffHorAmt < 0.05f && _sniffHorAmt > -0.05f) {
				if(UnityEngine.Random.Range(0, 4) == 1) {
					StopSniff();
				}
			}
			break;
		}
	}
	public void StopSniff() {
	}
	
	void OnClick(){
	}

	void OnPress(bool press) {
		if(_moving) {
			return;
		}

		// In hammer mode the first press turns this cube into a cross power cube and charges the
		// corn cost. Clearing ChuiMode first limits this to one cube.
		if(GameEngine.GetInstance().ChuiMode) {
			if(press) {
				GameEngine.GetInstance().ChuiMode = false;
				ChangeToPowerCube(POWER_DESTROY_CROSS);
				MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_USE_CORNS, 100, 2);
				UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
			}
			
		} else {
            // If the engine handles the click, no swipe tracking starts.
            if(GameEngine.GetInstance().NotifyClickCube(_xCo, _yCo, gameObject)) {
                return;
            }


			// A touch that began this frame arms the swipe and records its start; a touch that
			// ended disarms it.
			if(Input.touchCount > 0) {
				for (int i = 0; i < Input.touchCount; ++i) {
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
						Debug.Log("OnPress  enter");
						_press = true;
						_touchStartPosition = Input.GetTouch(i).position;
					}
					if (Input.GetTouch(i).phase == TouchPhase.Ended) {
						Debug.Log("OnRelease  enter");
						_press = false;
					}
				}
			}
		}
	}

	void OnGUI() {
		// OnGUI can run several times a frame; clearing _press after the first release sends a
		// single drag notice. Only touch 0 is checked.
		if(_press && Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				int d= CheckDirection(_touchStartPosition, Input.GetTouch(0).position);
				// A cube waiting to be destroyed drops the swipe but is still disarmed.
				if(!_pendingDestroy) {
					GameEngine.GetInstance().NotifyCubeDragged(_xCo, _yCo, d, gameObject);
				}
				_press = false;
			}
		}
	}

	/// <summary>
	/// 判斷拖曳方向
	/// </summary>
	/// <returns>移動方向0：無   1：上  2：下  3：左  4：右</returns>
	int CheckDirection(Vector3 start, Vector3 end){
		// Example: start (100,100), end (110,97) gives (10,-3). The length is over 4 and |x| >
		// |y|, so the result is RIGHT. (3,-5) would give DOWN.
		Vector3 v = end - start;
		if(v.magnitude < 4) {
			return TOUCH_DIRECTION_NONE;
		} else {
			// Ties go to the vertical branch.
			if(Mathf.Abs(v.x) > Mathf.Abs(v.y)) {
				if(v.x > 0) {
					return TOUCH_DIRECTION_RIGHT;
				}
				return TOUCH_DIRECTION_LEFT;
			}
			if(v.y > 0) {
				return TOUCH_DIRECTION_UP;
			}
			return TOUCH_DIRECTION_DOWN;
		}
	}

	// 使用鎚子敲除積木
	void DestroyByChui() {
		// The corn cost is charged before any chain check, so every branch costs the same.
		UserManager.GetInstance().UseCorns(UserManager.GetInstance().CHUI_COST_CORNS);
		// A single chain is removed and the cell blanked, and the cube stays. A double chain is
		// only downgraded to a single chain.
		if(StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo)) {
			Debug.Log("DestroyByChui   chain1");
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo, _yCo);
			GameEngine.GetInstance().NotifyCubeNChainedByChui(_xCo, _yCo, _type, gameObject);

			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
		} else if(StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo)) {
			Debug.Log("DestroyByChui   d chain");
			EnableChain1();
			StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
			
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
		} else {
	        // A plain cube is destroyed at once, with no pending countdown, and its current cell
	        // is passed as both the cell and the last cell.
	        GameObject go = null;
	        switch(_type) {
	        case 1:
	            go = Instantiate(DestroyEffectRed) as GameObject;
	         	break;
	        case 2:
	           go = Instantiate(DestroyEffectPurple) as GameObject;
	            break;  
	        case 3:
	           go = Instantiate(DestroyEffectGreen) as GameObject;
	            break;  
	        case 4:
	           go = Instantiate(DestroyEffectYellow) as GameObject;
	           break;  
	  		case 5:
	           go = Instantiate(DestroyEffectBlue) as GameObject;
	           break;  
	  		case 6:
	           go = Instantiate(DestroyEffectOri) as GameObject;
	           break;
	  		case 7:
	           go = Instantiate(DestroyEffectOri) as GameObject;
	           break;
	        }
	        go.transform.position = new Vector3(
	                transform.position.x, transform.position.y, transform.position.z - 0.1f);
	        
	       InvokeCubeAttack();
	        SetCubeType(0);
	        
			// 鎚子破壞積木
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BREAK_GLASS, 100, 2);
			GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _xCo, _yCo);
			Destroy(this.gameObject);
		}
	}
	/// <summary>
	/// Passes the cell recorded at DestroyMe along with the current one, in case the two differ.
	/// </summary>
	void NotifyDestroyed() {
		GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY);
		Destroy(this.gameObject);
	}
	
    /// <summary>
    /// Arms the five-frame re-report in Update.
    /// </summary>
    public void NChainedCheckDelay() {
        _pendingNChained = true;
        _pendingNChainedIndex = 0;
    }

    /// <summary>
    /// Spawns the strike effect at the cube's world position, just in front of it, and does not
    /// parent it.
    /// </summary>
    public void InvokeStrikeEffect() {
        GameObject go = null;
        go = Instantiate(StrikeEffectPrefab) as GameObject;
        go.transform.position = new Vector3(
                transform.position.x, transform.position.y, transform.position.z - 0.1f);
    }

    // true: 表示沒有特效
    bool InvokeDestroyEffect(bool destroying = false) {
        // Returns true when a chain on the cell absorbs the hit and the cube survives. Returns
        // false otherwise, and returns false at once when destroying is true.
        GameObject go = null;
        if(destroying) {
            return false;
        } 

		if(StageManager.GetInstance().BackgroundBlockChain(_xCo, _yCo)) {
			Debug.Log("InvokeDestroyEffect   chain1");
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo, _yCo);
			GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
			return true;
		} else if(StageManager.GetInstance().BackgroundBlockDChain(_xCo, _yCo)) {
			Debug.Log("InvokeDestroyEffect   d chain");
			EnableChain1();
			StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_CHAIN_OUT, 100, 2);
			return true;
		} else {
	        // The effect is parented to the game panel and placed at the cube's local position, 3
	        // units nearer the camera.
	        switch(_type) {
	        case 1:
	            go = Instantiate(DestroyEffectRed) as GameObject;
	         	break;
	        case 2:
	           go = Instantiate(DestroyEffectPurple) as GameObject;
	            break;  
	        case 3:
	           go = Instantiate(DestroyEffectGreen) as GameObject;
	            break;  
	        case 4:
	           go = Instantiate(DestroyEffectYellow) as GameObject;
	           break;  
	  		case 5:
	           go = Instantiate(DestroyEffectBlue) as GameObject;
	           break;  
	  		case 6:
	           go = Instantiate(DestroyEffectOri) as GameObject;
	           break;
	  		case 7:
	           go = Instantiate(DestroyEffectOri) as GameObject;
	           break;
	        }
	        go.transform.parent = GameEngine.GetInstance().GamePanel.transform;
	        go.transform.localPosition = new Vector3(
	                transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 3.0f);
	        
	        // InvokeCubeAttack reads _type, so it must run before SetCubeType(0) clears the type
	        // and strips the sprite.
	        InvokeCubeAttack();
	        SetCubeType(0);
	        
	        GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, go);
		}
		return false;
	}
	
	/// <summary>
	/// Only type 5 spawns a score bullet. It goes under the UI camera at the cube's world position
	/// and is worth 1.
	/// </summary>
	void InvokeCubeAttack() {
        GameObject go = null;
        if(_type == 5) {
          go = Instantiate(GameEngine.GetInstance().cubeBuletFire) as GameObject;
         } else {
        	return;
		}
       	go.transform.parent = UIManager.GetInstance().GetUICamera().transform;
        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        go.transform.position = new Vector3(
                transform.position.x, transform.position.y, transform.position.z - 0.1f);
        ScoreBulet sb = go.GetComponent (typeof(ScoreBulet)) as ScoreBulet;
        sb.SetScore(1);
	}
	
	/// <summary>
	/// Starts a move toward the engine's position for the current cell, at the base speed factor.
	/// </summary>
	public void SetOrignalPosition(Vector3 v) {
		_moving = true;
		
		_speedFactor = SPEED_FACTOR_STEP;
	}
	public void SetGameCoordinate(int x, int y) {
		_xCo = x;
		_yCo = y;
	}
	
	/// <summary>
	/// fast scales the starting factor; for example fast 2 gives 2.6.
	/// </summary>
	public void StartMove(float fast = 1.0f) {
		StopSniff();
		_moving = true;
		_speedFactor = SPEED_FACTOR_STEP * fast;
	}
	/// <summary>
	/// Tells the engine about the fall using the last landing cell, not the new target.
	/// </summary>
	public void StartFall() {
		_moving = true;
		_falling = true;
		_speedFactor = SPEED_FACTOR_STEP;

		GameEngine.GetInstance().NotifyFalling(_prevCOX, _prevCOY, gameObject);
	}
	
	/// <summary>
	/// Reading this has a side effect: it grows _speedFactor. Example: _moveSpeed 600, deltaTime
	/// 0.02 and factor 1.3 give 15.6 units, and the factor becomes 1.69. A falling-clear cube moves
	/// at a tenth of that.
	/// </summary>
	public float MoveSpeed {
		get {
			float fallingFactor = 1.0f;
			if(_fallingClear) {
				fallingFactor = 10.0f;
			}
			float f = _moveSpeed * _speedFactor * Time.deltaTime / fallingFactor;
			_speedFactor *= SPEED_FACTOR_STEP;
			return f;
		}
	}
	
	/// <summary>
	/// Moves the target n rows down at fall speed. The move starts after the three-frame pending
	/// fall.
	/// </summary>
	public void FallNLevel(int n) {
		_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
		_xCo -= n;
		_pendingFall = true;
		_pendingFallFrameCount = 0;
		StopSniff();
	}
	
	public void FallOneLevel() {
		_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
		_xCo --;
		_pendingFall = true;
		_pendingFallFrameCount = 0;
		StopSniff();
	}
	
	public int GetCubeType() {
		return _type;
	}
	
	/// <summary>
	/// Types 1 to 7 show sprite "CubeN" on every button state and on the background. Any other
	/// value removes the background UISprite component.
	/// </summary>
	public void SetCubeType(int type) {
		_type = type;
		GameObject g = transform.FindChild("Background").gameObject;
		UIImageButton ib = gameObject.GetComponent(typeof(UIImageButton)) as UIImageButton;
		UISprite s = g.GetComponent(typeof(UISprite)) as UISprite;
		switch(_type) {
		case 1:
			ib.normalSprite = "Cube1";
			ib.hoverSprite = "Cube1";
			ib.pressedSprite = "Cube1";
			s.spriteName = "Cube1";
			break;
			
		case 2:
			ib.normalSprite = "Cube2";
			ib.hoverSprite = "Cube2";
			ib.pressedSprite = "Cube2";
			s.spriteName = "Cube2";
			break;

		case 3:
			ib.normalSprite = "Cube3";
			ib.hoverSprite = "Cube3";
			ib.pressedSprite = "Cube3";
			s.spriteName = "Cube3";
			break;

		case 4:
			ib.normalSprite = "Cube4";
			ib.hoverSprite = "Cube4";
			ib.pressedSprite = "Cube4";
			s.spriteName = "Cube4";
			break;
			
		case 5:
			ib.normalSprite = "Cube5";
			ib.hoverSprite = "Cube5";
			ib.pressedSprite = "Cube5";
			s.spriteName = "Cube5";
			break;

		case 6:
			ib.normalSprite = "Cube6";
			ib.hoverSprite = "Cube6";
			ib.pressedSprite = "Cube6";
			s.spriteName = "Cube6";
			break;
			
		case 7:
			ib.normalSprite = "Cube7";
			ib.hoverSprite = "Cube7";
			ib.pressedSprite = "Cube7";
			s.spriteName = "Cube7";
			break;
			
		default:
			Destroy(s);
			break;
		}
	}

	/// <summary>
	/// Looks up the foreground sprite on each call and makes the chain visible.
	/// </summary>
	public void EnableChain1() {
		_foregroundSprite = (transform.FindChild("ForeGround").GetComponent(typeof(UISprite))) as UISprite;
		_foregroundSprite.alpha = 1.0f;
		_foregroundSprite.spriteName = "Chain1";
	}

	public void EnableChain2() {
		_foregroundSprite = (transform.FindChild("ForeGround").GetComponent(typeof(UISprite))) as UISprite;
		_foregroundSprite.alpha = 1.0f;
		_foregroundSprite.spriteName = "Chain2";
	}
	
	/// <summary>
	/// Hides the chain by setting alpha to 0; the sprite stays in place.
	/// </summary>
	public void DisableChain() {
		_foregroundSprite = (transform.FindChild("ForeGround").GetComponent(typeof(UISprite))) as UISprite;
		_foregroundSprite.alpha = 0.0f;
	}
	
	private UILabel _label;
	private UISprite _foregroundSprite;
	
	/// <summary>
	/// Destroys the cube at once, skipping the countdown and the engine notice.
	/// </summary>
	public void DestroyMeIm() {
		if(this.gameObject != null) {
			Destroy(this.gameObject);
		}
	}

	public void DestroyMe(int delayFrames) {
		StopSniff();
		// A second destroy request while one is pending only extends the delay to the larger
		// value, and only before the effect has fired; it never restarts the counter or records a
		// new position.
		if(_pendingDestroy) {
			if(delayFrames > _delayFrames && _pendingDestroyFrameCount < PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
				_delayFrames = delayFrames;
			}
			return;
		}
		_delayFrames = delayFrames;
		_moving = false;
		_lastCOX = _xCo;
		_lastCOY = _yCo;
		_pendingDestroy = true;
		lastPosition = transform.localPosition;
		
		_pendingDestroyFrameCount = 0;
		
		InvokeDestroyEffect(true);
	}
	/// <summary>
	/// Sends the cube off the bottom at one tenth speed; landing is not reported.
	/// </summary>
	public void FallClear() {
		_fallingClear = true;
		_moving = true;
	}
	
	public int GetCOX() {
		return _xCo;
	}
	public int GetCOY() {
		return _yCo;
	}
	
	public bool IsMoving() {
		return _moving;
	}
	public bool IsDestroying() {
		return _pendingDestroy;
	}
	/// <summary>
	/// True from the moment a fall is requested, not only while the cube is moving.
	/// </summary>
	public bool IsFalling() {
		return _falling || _pendingFall;
	}
	
	public int GetPrevX() {
		return _prevCOX;
	}
	
	public int GetPrevY() {
		return _prevCOY;
	}

    public bool PowerDestroyThisType{get{return _powerDestroyThisType;}set{_powerDestroyThisType = value;}}
    public bool PowerDestroyCross   {get{return _powerDestroyCross;}set{_powerDestroyCross = value;}}
    public bool PowerDestroyColum   {get{return _powerDestroyColum;}set{_powerDestroyColum = value;}}
    public bool PowerDestroyRow     {get{return _powerDestroyRow;}set{_powerDestroyRow = value;}}
    public bool PowerBomb           {get{return _powerBomb;}set{_powerBomb = value;}}

	/// <summary>
	/// Each set flag fires on its own, all at the cell recorded by DestroyMe, in this order: bomb,
	/// column, cross, row, type.
	/// </summary>
	public void InvokePower() {
        if(_powerBomb) {
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_BOMB);
        }
        if(_powerDestroyColum) {
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_COLUM);
        }
        if(_powerDestroyCross) {
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_CROSS);
        }
        if(_powerDestroyRow) {
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_ROW);
        }
        if(_powerDestroyThisType) {
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_THIS_TYPE);
        }
	}

    /// <summary>
    /// Counts only row, column and cross powers; bomb and this-type are not included.
    /// </summary>
    public bool IsPowerCube() {
        return _powerDestroyColum || _powerDestroyCross || _powerDestroyRow;
    }

    bool _powerBomb;
    bool _powerDestroyRow;
    bool _powerDestroyColum;
    bool _powerDestroyCross;
    bool _powerDestroyThisType;

    bool _pendingNChained;
    int _pendingNChainedIndex;

    /// <summary>
    /// Always adds a PowerPrefab child first. Row, column and cross then swap the sprites; bomb and
    /// this-type add their own prefab child 3 units in front. Any other value adds only the first
    /// child.
    /// </summary>
    public void ChangeToPowerCube(int type) {
        GameObject go = Instantiate(PowerPrefab) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 0, 0);

        go = transform.FindChild("Background").gameObject;
        UIImageButton ib = gameObject.GetComponent(typeof(UIImageButton)) as UIImageButton;
        UISprite s = go.GetComponent(typeof(UISprite)) as UISprite;

        switch(type) {
        case POWER_BOMB:
            go = Instantiate(PowerBombPrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0, -3);
            _powerBomb = true;
            break;
        case POWER_DESTROY_ROW:
            ib.normalSprite = "bombRow";
            ib.hoverSprite = "bombRow";
            ib.pressedSprite = "bombRow";
            s.spriteName = "bombRow";
            _powerDestroyRow = true;
            break;
        case POWER_DESTROY_COLUM:
            ib.normalSprite = "bombColum";
            ib.hoverSprite = "bombColum";
            ib.pressedSprite = "bombColum";
            s.spriteName = "bombColum";
            _powerDestroyColum = true;
            break;
        case POWER_DESTROY_CROSS:
            ib.normalSprite = "bombCross";
            ib.hoverSprite = "bombCross";
            ib.pressedSprite = "bombCross";
            s.spriteName = "bombCross";
            _powerDestroyCross = true;
            break;  
        case POWER_DESTROY_THIS_TYPE:
            go = Instantiate(PowerBombTypePrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0, -3);
            _powerDestroyThisType = true;
            break;
        }
	}
}
