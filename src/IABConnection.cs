/*
 * Unity component that starts Android in-app billing through AndroidPurchases, stops it when
 * destroyed, and sends coin-pack and ad-removal purchase requests to the store. Each request saves
 * its product ID in PurchaseID, which the billing callback receiver reads back to decide what to
 * grant.
 */
using UnityEngine;

public class IABConnection : MonoBehaviour {
	private static IABConnection _instance;
	
	private string purchaseID;
	
	public string PurchaseID {
		get { return purchaseID; }
	}
	
	// Use this for initialization
	void Start () {
		// Billing is loaded before the instance is published, so GetInstance returns null until
		// this Start has run.
		AndroidPurchases.Load();
		_instance = this;
	}
	
	public static IABConnection GetInstance(){
		return _instance;
	}
	
	void OnDestroy() {
    AndroidPurchases.StopInAppBilling();
}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each Buy method stores its product ID before the request because the response does not say
	/// which product it was for.
	/// </summary>
	public void Buy2000Corns(){
		this.purchaseID = "gj_2000coins";
		AndroidPurchases.PurchaseItem("gj_2000coins");
	}
	
	public void Buy5000Corns(){
		this.purchaseID = "gj_5000coins";
		AndroidPurchases.PurchaseItem("gj_5000coins");
	}
	
	public void Buy12000Corns(){
		this.purchaseID = "gj_12000coins";
		AndroidPurchases.PurchaseItem("gj_12000coins");
	}
	
	public void Buy21000Corns(){
		this.purchaseID = "gj_21000coins";
		AndroidPurchases.PurchaseItem("gj_21000coins");
	}
	
	public void Buy32000Corns(){
		this.purchaseID = "gj_32000coins";
		AndroidPurchases.PurchaseItem("gj_32000coins");
	}
	
	public void Buy45000Corns(){
		this.purchaseID = "gj_45000coins";
		AndroidPurchases.PurchaseItem("gj_45000coins");
	}
	
	public void Buy99999Corns(){
		this.purchaseID = "gj_99999coins";
		AndroidPurchases.PurchaseItem("gj_99999coins");
	}
	
	public void BuyDisableAd(){
		this.purchaseID = "gj_addisable";
		AndroidPurchases.PurchaseItem("gj_addisable");
	}
	
}
