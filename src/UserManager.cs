/*
 * Holds the player's profile and coin balance as a lazily created singleton backed by a 25-byte
 * record that is loaded and saved through DataManager. The constructor loads the record; a record
 * of any other length is replaced by defaults, which are written back immediately. Most setters
 * call Flush, which rewrites the whole record, while Stage and NotifiedForReview change only
 * memory until the next flush.
 */
using UnityEngine;
using System;

public class UserManager {
	
	private const string RECORD_NAME = "UserRecord";
	/// <summary>
	/// Layout: bytes 0 to 9 hold the name, 10 to 13 the high level, 14 to 17 the stage and 18 to 21
	/// the coins, then one byte each for the two time bonuses and the review flag. Flush and
	/// ParseRecord must use the same offsets.
	/// </summary>
	private const int RECORD_LEN = 25;
	private const int NAME_LEN = 10;
	
	private static UserManager _instance = null;
	
	private int _highLevel;
	private string _name;
	private int _stage;
	private int _corns;
	
	private bool 	_plus2Min;
	private bool 	_plus5Min;
	private bool 	_notifiedForReview;
	
	private string _lastPlayDate;
	
	/// <summary>
	/// Coin prices for each paid action, read from the shared instance.
	/// </summary>
	public int CONTINUE_COST_CORNS 	= 500;
	public int CHUI_COST_CORNS		= 300;
	public int HINT_COST_CORNS		= 20;
	public int REFRESH_COST_CORNS	= 300;
	public int TIMEPLUS_COST_CORNS	= 150;
	public int STEPPLUS_COST_CORNS 	= 100;
	public int EXPLODE_COST_CORNS 	= 50;
	
	private UserManager() {
		Init();
	}
	
	public static UserManager GetInstance() {
		if (_instance == null) {
			_instance = new UserManager();
		}
		return _instance;
	}
	
	private void InitDefault() {
		_highLevel 	= 0;
		_name 		= "HIGH SCORE";
		_stage 		= 1;
		_corns 		= 2000;
		
		_plus2Min 	= false;
		_plus5Min 	= false;
		_notifiedForReview = false;
	}
	
	private void Init() {
		ParseRecord(DataManager.loadRecord(RECORD_NAME));
	}
	
	private void ParseRecord(byte[] data) {	
		if (data.Length == 0 || data.Length != RECORD_LEN) {
			Debug.Log("User data parse record failed.");
			InitDefault();
			Flush();
			return;
		}
		
		Debug.Log("User data parse record succeed.");
		
		// Integers are read in the platform's byte order, matching how Flush writes them with
		// BitConverter.
		_name 		= System.Text.Encoding.Default.GetString(data, 0, NAME_LEN);
		_highLevel 	= System.BitConverter.ToInt32(data, NAME_LEN);
		_stage 		= System.BitConverter.ToInt32(data, 14);
		_corns		= System.BitConverter.ToInt32(data, 18);
		
		_plus2Min 	= System.BitConverter.ToBoolean(data, 22);
		_plus5Min 	= System.BitConverter.ToBoolean(data, 23);
		_notifiedForReview = System.BitConverter.ToBoolean(data, 24);
	}
	
	public void Flush() {
		
		byte[] data = new byte[RECORD_LEN];
		
		// NAME
		byte[] name = System.Text.Encoding.Default.GetBytes(_name);
		// Names longer than ten bytes are cut at byte ten; shorter ones leave the rest of the
		// field zero-filled.
		BufferTool.CopyMemory(data, 0, name, 0, System.Math.Min(name.Length, NAME_LEN));
		
		// HIGH LEVEL
		BufferTool.CopyMemory(data, NAME_LEN, System.BitConverter.GetBytes(_highLevel), 0, sizeof(int));
		
		// STAGE
		BufferTool.CopyMemory(data, 14, System.BitConverter.GetBytes(_stage), 0, sizeof(int));
		
		// CORNS
		BufferTool.CopyMemory(data, 18, System.BitConverter.GetBytes(_corns), 0, sizeof(int));
		
		// PLUS2MIN
		BufferTool.CopyMemory(data, 22, System.BitConverter.GetBytes(_plus2Min), 0, sizeof(byte));
		
		// PLUS5MIN
		BufferTool.CopyMemory(data, 23, System.BitConverter.GetBytes(_plus5Min), 0, sizeof(byte));
		
		// NOTIFIED_FOR_REVIEW
		BufferTool.CopyMemory(data, 24, System.BitConverter.GetBytes(_notifiedForReview), 0, sizeof(byte));
			
		DataManager.saveRecord(RECORD_NAME, data);
	}
	
	public void SetUserName(string name) {
		if (name.Equals(string.Empty)) {
			_name = "HIGH SCORE";
		} 
		
		// Truncation here counts characters, and Flush then limits the stored name to ten bytes.
		if (name.Length > NAME_LEN) {
			_name = name.Substring(0, NAME_LEN);
		} else
			_name = name;
		
		Flush();
	}
	
	public string GetUserName() {
		// Null or empty names read as the default label.
		if (_name == null)
			return "HIGH SCORE";
		
		if (_name.Equals(string.Empty)) {
			return "HIGH SCORE";
		}
		
		if (_name.Length <= 0) {
			return "HIGH SCORE";
		} 
			
		return _name;
	}
	
	public void SetNewHighLevel(int newHighLevel) {
		_highLevel = newHighLevel;
		Flush();
	}
	
	public void FailedAtLevel(int level) {
	}
	
	public int GetHighLevel() {
		return _highLevel;
	}
	
	public int Stage{
		get{return _stage;}
		set{
			Debug.Log ("_+_+_+_+_+_+_+_+ UserManager  Stage = "+_stage);
			_stage=value;
			}
	}
	public void AddCorns(int v) {
		_corns += v;
		// The balance is capped at 99999 before saving. UseCorns and the Corns setter clamp at 0
		// the same way, so 80 coins minus 100 leaves 0.
		if (_corns > 99999) {
			_corns = 99999;
		}
		Flush();
	}
	
	public void UseCorns(int v) {
		_corns -= v;
		if (_corns < 0) {
			_corns = 0;
		}
		Flush();
	}
	
	public int Corns{
		get{return _corns;} 
		set{
			_corns=value;
			if (_corns < 0) {
				_corns = 0;
			}
			if (_corns > 99999) {
				_corns = 99999;
			}
			Flush();
		}
	}
	
	public bool Plus2Min {
		get{return _plus2Min;}
		set{_plus2Min=value;
			Flush();
		}
	}
	
	public bool Plus5Min {
		get{return _plus5Min;}
		set{_plus5Min=value;
			Flush();
		}
	}
	
	public bool NotifiedForReview {
		get{return _notifiedForReview;}
		set{_notifiedForReview=value;}
	}
}
