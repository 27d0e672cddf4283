/*
 * Opens a popup ad window from a prefab and counts each showing in PlayerPrefs, so the cap holds
 * across sessions. Start sets the shared instance and loads the count; callers check
 * ShouldDisplayHomeAD, then ShowHomeAD, and CloseHomeAD destroys the window.
 */
using UnityEngine;
using System;

public class HomeADManager : MonoBehaviour {
		
		/**
	 * For maintain the amout of shown times
	 */
		private const string HOME_AD_RECORD_NAME = "HomeADRecordName-GardenQuest";
		public GameObject adPrefab;
		
		private GameObject _adWindow;
		
		private static HomeADManager _instance;
		
		private int _currentDisplayedTimes = 0;
		
		public int displayTimes = 3;

		public string targetItunesID = "741834984";

		public DateTime startDate = new DateTime(2013, 11, 15);
		
		public static HomeADManager GetInstance() {
			return _instance;
		}
		
		// Use this for initialization
		void Start () {
			_instance = this;
			_currentDisplayedTimes = PlayerPrefs.GetInt(HOME_AD_RECORD_NAME, 0);
		}

		public bool ShouldDisplayHomeAD()
		{		
			if (_currentDisplayedTimes >= displayTimes)
				return false;
			// Negative means now is before startDate, so nothing shows yet.
			if (DateTime.Now.Subtract(startDate).TotalMinutes < 0) 
			{
				return false;
			}
			return true;
		}
		
		public void ShowHomeAD()
		{
			// An open window is kept, avoiding a duplicate and a double count.
			if (_adWindow != null) {
				return;
			}
			
			_adWindow = Instantiate (adPrefab) as GameObject;
			_adWindow.transform.parent = transform;
			_adWindow.transform.localScale = new Vector3 (1, 1, 1);

			_adWindow.transform.localPosition = new Vector3 (0, 0, (-15));
			// With displayTimes 3, after three showings the check returns false.
			_currentDisplayedTimes ++;
			PlayerPrefs.SetInt(HOME_AD_RECORD_NAME, _currentDisplayedTimes);
			PlayerPrefs.Save();
		}
		
		public void CloseHomeAD()
		{
			if (_adWindow != null) {
				Destroy(_adWindow);
				_adWindow = null;
			}
		}
	}
