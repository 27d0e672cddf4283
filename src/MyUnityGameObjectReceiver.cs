/*
 * Component that receives billing callbacks as string messages and adds each one to an in-memory
 * log, writing most of them to the Unity console as well. A successful purchase-request response
 * becomes a grant code for GameEngine, chosen by the product ID that IABConnection stored when the
 * purchase began. Purchase responses in JSON are parsed and handed to AndroidPurchases.
 */
using UnityEngine;

public class MyUnityGameObjectReceiver : MonoBehaviour
{
	/// <summary>
	/// Accumulated billing log, with the newest entry first; callers read it only through logInfo.
	/// </summary>
	string _log;

    public string logInfo
    {
        get { return _log; }
    }


    public void OnBillingSupported( string message )
	{
        BillingLog( "OnBillingSupported: " + message );
		
		Debug.Log ("OnBillingSupported  enter  message=" + message);
		

	}
	
	
	public void OnPurchaseStateChange( string message )
	{
		BillingLog( "OnPurchaseStateChange: " + message );
		
		Debug.Log("OnPurchaseStateChange  enter  message=" + message);
		
	}
	
	
	public void OnRequestPurchaseResponse( string message )
	{
		
		BillingLog ("OnRequestPurchaseResponse: " + message);
		
		Debug.Log ("OnRequestPurchaseResponse  enter  message=" + message);
		
		// Only the exact string RESULT_OK counts as success. Any other message is passed to
		// GameEngine with the code FAIL, along with the raw text.
		if (message.Equals ("RESULT_OK")) {
			
			// The message names no product, so the ID saved by the last IABConnection Buy call
			// picks the grant code. A Buy method must therefore have run first, and an ID not
			// listed here only shows a warning.
			if (IABConnection.GetInstance().PurchaseID.Equals("gj_2000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("2000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_5000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("5000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_12000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("12000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_21000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("21000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_32000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("32000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_45000coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("45000C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_99999coins")) {
				
				GameEngine.GetInstance().PurchaseCorns("99999C",string.Empty);	
			
			}else if (IABConnection.GetInstance().PurchaseID.Equals("gj_addisable")) {
				
				GameEngine.GetInstance().PurchaseCorns("IADRemove",string.Empty);	
			
			}else {
				
                MessageWindow.GetInstance().ShowWarning("Purchased item: [" + message + "]");
				
			}
			
			
			
		}else{
			
			GameEngine.GetInstance().PurchaseCorns("FAIL",message);	
			
		}			
		
		
		
	
    }


    public void OnRestoreTransactionsResponse( string message )
	{
        BillingLog( "OnRestoreTransactionsResponse: " + message );
		
		
		Debug.Log ("OnRestoreTransactionsResponse  enter  message=" + message);
		

	}
	
	
	public void OnPurchaseResponse( string message )
	{
		
        BillingLog( "OnPurchaseResponse: " + message );
		
		Debug.Log ("OnPurchaseResponse  enter  message=" + message);
		
		
        // LitJson parses the message into PurchaseInfo. A null result is dropped without updating
        // AndroidPurchases.
        PurchaseInfo info = IABLitJson.JsonMapper.ToObject<PurchaseInfo>( message );
        if (info == null)
        {
            return;
        }

        AndroidPurchases.UpdatePurchase( info );
	}
	
	
	public void OnError(string message)
	{
        BillingLog( "OnError: " + message );
    }


    void BillingLog( string logInfo )
    {
        // Each entry is prepended, so the log reads newest first and keeps growing for the life of
        // the component.
        _log = logInfo + System.Environment.NewLine + _log;
    }
}
