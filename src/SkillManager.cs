/*
 * Tracks the most recent integer types, up to seven, in a FIFO queue and tests them against a
 * fixed list of combinations. Each combination matches when its types sit at the newest end of the
 * queue. InitSkill builds the queue and seven two-of-a-kind combinations. AddType pushes a type
 * and invokes every match, while AddTypeEx throttles additions to one per 100 ms and only reports
 * whether any combination fits. Start must run before GetRepeatCount, which uses the scratch array
 * created there.
 */
using UnityEngine;
using System.Collections;
using System;

public class SkillManager : MonoBehaviour {


	private static SkillManager _instance;

	private const int QUEUE_SIZE = 7;

	private const int MAGIC_TIME_NUMBER = 100;
	/// <summary>
	/// 遇火暴发
	/// </summary>
	public GameObject skillEffectFirePrefab;
	
	/// <summary>
	/// 水逆
	/// </summary>
	public GameObject skillEffectWaterPrefab;
	
	/// <summary>
	/// 木华逢春
	/// </summary>
	public GameObject skillEffectWoodPrefab;
	
	/// <summary>
	/// 石化魔法
	/// </summary>
	public GameObject skillEffectStonePrefab;
	
	/// <summary>
	/// 金属魔法
	/// </summary>
	public GameObject skillEffectMetalPrefab;
	
	/// <summary>
	/// 侵蚀魔法
	/// </summary>
	public GameObject skillEffectBlackPrefab;
	
	/// <summary>
	/// 白色魔法
	/// </summary>
	public GameObject skillEffectWhitePrefab;
	
	private Queue _queue;
	
	private ArrayList _skills;
	
	private int[] _tempArray;
	
	/// <summary>
	/// 最后添加时间
	/// </summary>
	private DateTime _lastAddTime;

	
	void Start(){
		_instance = this;
		_tempArray = new int[QUEUE_SIZE];
	}
	
	
	void Update(){
		
	}
	
	public static SkillManager GetInstance(){
		return _instance;
	}
	
	
	/// <summary>
	/// A non-null queue means setup has already run, so repeat calls do nothing. AddType and
	/// AddTypeEx need this first because _queue starts null.
	/// </summary>
	public void InitSkill(){
		if(_queue != null){
			return;
		}
		_queue = new Queue();
		_skills = new ArrayList();
		
		//魔法组合合成
		_skills.Add(new Skill(1, 2,1,1));
		_skills.Add(new Skill(2,2,2,2));
		_skills.Add(new Skill(3,2,3,3));
		_skills.Add(new Skill(4,2,4,4));
		_skills.Add(new Skill(5, 2, 5, 5));
		_skills.Add(new Skill(6, 2, 6, 6));
		_skills.Add(new Skill(7, 2, 7, 7));
	}
	
	/// <summary>
	/// An add within 100 ms of the last accepted one returns false and is not queued. The first
	/// call passes because _lastAddTime starts at DateTime.MinValue.
	/// </summary>
	public bool AddTypeEx(int type) {
		DateTime now = DateTime.Now;
        TimeSpan ts = now.Subtract(_lastAddTime);
        if (ts.TotalMilliseconds < MAGIC_TIME_NUMBER) {
			return false;
		}
		
		_lastAddTime = now;
		// The oldest entry is dropped first, so the queue never holds more than seven types.
		if (_queue.Count >= QUEUE_SIZE) {
			_queue.Dequeue();
		}
		
		_queue.Enqueue(type);
		
		DisplayQueue();
		
		return CheckSkillsEx();
	}
	
	public void AddType(int type){
		if (_queue.Count >= QUEUE_SIZE) {
			_queue.Dequeue();
		}
		
		_queue.Enqueue(type);
		
		DisplayQueue();
		
		CheckSkills();
	}
	
	public void DisplayQueue() {
		
	}
	
	public bool CheckSkillsEx() {
		foreach (Skill skill in _skills) {
			if (skill.IsFit(_queue)) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike CheckSkillsEx, which stops at the first match, this invokes every skill that fits.
	/// </summary>
	public void CheckSkills(){
		foreach(Skill skill in _skills){
			if(skill.IsFit(_queue)) {
				InvokeSkill(skill.GetSkillID());
			}
		}
	}
	
	/// <summary>
	/// Counts how many of the newest entries equal the newest one. A queue of 3,1,2,2,2 gives 3,
	/// and an empty queue gives 1.
	/// </summary>
	public int GetRepeatCount(){
		int repeatCount = 1;
		if (_queue.Count <= 0) {
			return repeatCount;
		}
		
		int count = 0;
		int temp;
		
		foreach (int i in _queue) {
			_tempArray[count++] = i;
		}
		
		temp = _tempArray[_queue.Count - 1];
		count = _queue.Count - 2;
		for (; count >= 0; count--) {
			if (_tempArray[count] != temp) {
				break;
			}
			repeatCount ++;
		}
		
		return repeatCount;
	}
	
	public void InvokeSkill(int skillID){
		GameObject effect;
		bool isLocal = false;
	}
	
	
	
	
	private class Skill{
		private int _skillID;
		
		private int _typeCount;
		
		private int[] _skillTypes;
		
		private int[] _tempArray;

		/// <summary>
		/// Only the first count values of arr are kept, and the remaining slots of the seven stay
		/// 0.
		/// </summary>
		public Skill(int skillID, int count, params int[] arr) {
			_skillID = skillID;
			_typeCount = count;
			_skillTypes = new int[QUEUE_SIZE];
			_tempArray = new int[QUEUE_SIZE];
			for (int i=0; i<count; i++) {
				_skillTypes[i] = arr[i];
			}	
		}
		
		/// <summary>
		/// Walks the queue from newest to oldest. Skill(1, 2, 1, 1) fits when the last two queued
		/// types are 1 and 1, whatever came before them.
		/// </summary>
		public bool IsFit(Queue queue) {
			if (queue.Count < _typeCount) {
				return false;
			}
			int index = 0;
			int count = 0;
			foreach (int i in queue) {
				_tempArray[count++] = i;
			}
			
			count = queue.Count - 1;
			for (; count >= 0; count--) {
				if (_tempArray[count] != _skillTypes[index]) {
					return false;
				}
				
				index++;
				
				if (index == _typeCount) {
					return true;
				}
			}
			
			return false;
		}
		
		public int GetSkillID() {
			return _skillID;
		}
	}
}
