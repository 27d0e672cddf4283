/*
 * Plain lazily created singleton through which the game requests purchases. Coin packs and ad
 * removal are forwarded to the IABConnection component. The native store functions are declared
 * against the __Internal entry point, and the Purchasing flag is kept for callers to read and set.
 * NetworkActive reports true without checking anything.
 */
using UnityEngine;

public class IAPConnection{
	
	
	private const int IAP_CONNECTION_TIME_OUT = 60;
	
	private bool _purchasing;
	

	private static IAPConnection _instance;
	
	private IAPConnection(){
		
	}
	
	/// <summary>
	/// Created with new on the first call. The component singletons elsewhere instead register
	/// themselves in Start, so this one exists even when no scene object has started.
	/// </summary>
	public static IAPConnection GetInstance(){
		if (_instance == null) {
			_instance = new IAPConnection();
		}
		return _instance;
	}
	
	/// <summary>
	/// __Internal binds these declarations to natively linked code in the player rather than to a
	/// separately loaded library.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("__Internal")]
	extern static private bool CanPurchase();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy2000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy5000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy12000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy21000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy32000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy45000C ();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy99999C ();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void BuyiAD ();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy2Minetes ();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void Buy5Minutes ();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void BuyFullPackage ();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	extern static private void RestorePurchase ();
	
	public void ReadProductInfo(){
		
	}
	
	
	public bool NetworkActive(){
		return true;
	}
	
	/// <summary>
	/// These calls go through IABConnection's singleton, which is null until its Start has run, so
	/// they must not be made before that component starts.
	/// </summary>
	public void Buy2000Corns(){
		IABConnection.GetInstance().Buy2000Corns();
	}
	
	public void Buy5000Corns(){
		IABConnection.GetInstance().Buy5000Corns();
	}
	
	public void Buy12000Corns(){
		IABConnection.GetInstance().Buy12000Corns();
	}
	
	public void Buy21000Corns(){
		IABConnection.GetInstance().Buy21000Corns();
	}
	
	public void Buy32000Corns(){
		IABConnection.GetInstance().Buy32000Corns();
	}
	
	public void Buy45000Corns(){
		IABConnection.GetInstance().Buy45000Corns();
	}
	
	public void Buy99999Corns(){
		IABConnection.GetInstance().Buy99999Corns();
	}
	
	public void BuyiADRemove(){
		IABConnection.GetInstance().BuyDisableAd();
	}
	
	public void Buy2Min(){
	}
	
	public void Buy5Min(){
	}
	
	public void BuyFullPack(){
	}
	
	
	public void RestorePurchaseEx(){
	}
	
	/// <summary>
	/// Plain flag: callers set and clear it, and nothing in this class changes it.
	/// </summary>
	public bool Purchasing{
		get{
			return _purchasing;
		}
		set{
			_purchasing = value;
		}
	}	

	
}
