using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System;

public class AdBannerManager : MonoBehaviour {

	private const string RECORD_NAME_ADMOB = "AdFlag";
	private const string RECORD_NAME = "AdDisabled";
	
	private int adAdmobFlag = 0;

	private static AdBannerManager _instance;

	public static AdBannerManager GetInstance() {
		return AdBannerManager._instance;
	}
	
#if UNITY_IPHONE
	[DllImport ("__Internal")]
	private static extern void AdmobInit();

	[DllImport ("__Internal")]
	private static extern void SetAdmobHide(int hide, int x, int y, int w, int z);
#endif
	
	private int adDisabled = 0;
	private bool requesting = false;
	private bool userAdmob = false;
	private bool useriAD = true;

	// Use this for initialization
	void Start () {
		AdBannerManager._instance = this;
		Debug.Log("Start enter *****  userAdmob=" + userAdmob);
		adDisabled = PlayerPrefs.GetInt (RECORD_NAME);
		if (userAdmob == true)
		{
		}
		Debug.Log("Start enter *****  leave");
		StartCoroutine("CheckCountry");
	}
	private IEnumerator CheckCountry()
	{
		Debug.Log ("!!!!!!!! www CheckCountry  starting");
		WWW wwwData = new WWW("http://api.wipmania.com/");
		yield return wwwData;
		if (wwwData.error != null) {
			Debug.Log ("!!!!!!!! www error:" + wwwData.error);
		} else {
			Debug.Log ("!!!!!!!! www succeed   text=" + wwwData.text );
			string cID = wwwData.text.Substring(wwwData.text.IndexOf("<br>")+4);
			if (cID.Equals("US"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("CA"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("AU"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("NZ"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("JP"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("FR"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("DE"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("IT"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("ES"))
			{
				adAdmobFlag = 0;
			}
			else if (cID.Equals("GB"))
			{
				adAdmobFlag = 0;
			}
			else
			{
				adAdmobFlag = 1;
			}
			PlayerPrefs.SetInt(RECORD_NAME_ADMOB, adAdmobFlag);
			PlayerPrefs.Save();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void Awake()
	{
		adAdmobFlag = PlayerPrefs.GetInt (RECORD_NAME_ADMOB);
		if (adAdmobFlag == 1)
		{
			userAdmob = true;
			useriAD = false;
		}
		else
		{
			userAdmob = false;
			useriAD = true;
		}

		adDisabled = PlayerPrefs.GetInt (RECORD_NAME);
		Debug.Log("Awake enter *****");
		if (useriAD == true) {
			if(adDisabled != 1)
			{
			}
		}
	}
	
	public void iADConnectStart()
	{
		if (useriAD == true) {
			if (adDisabled == 1) {
				return;
			}

			StartCoroutine ("ShowBanner");
		}
	}

	private IEnumerator ShowBanner()
	{
		if (useriAD == true) {
			yield return new WaitForSeconds(2);
			requesting = false;
		}
	}

	public static bool IsAdDisabled() {
		int _adDisabled = 0;
		_adDisabled = PlayerPrefs.GetInt (RECORD_NAME);

		if (_adDisabled == 1) {
			return true;
		}
		return false;
	}
	
	public void DisableAd() {
		adDisabled = 1;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
	}
	
	public void EnableAd()
	{
		adDisabled = 0;
		PlayerPrefs.SetInt (RECORD_NAME, adDisabled);
		PlayerPrefs.Save ();
	}

	public bool AdEnabled { get {
			return adDisabled == 0;
	} }
}
