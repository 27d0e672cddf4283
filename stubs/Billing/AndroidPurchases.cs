// Stand-in for the Android in-app billing plug-in (a billing service, not rebuilt). Nothing is
// ever paid: PurchaseItem answers the scene's receiver (the object holding
// MyUnityGameObjectReceiver) with a refusal through SendMessage, as the plug-in delivers its
// answers. Only a test's own call to AnswerForTests may change the answer.
using UnityEngine;

public static class AndroidPurchases
{
	public const string REFUSED = "RESULT_USER_CANCELED";
	private static string answer = REFUSED;
	private static bool loaded;

	public static void AnswerForTests(string response)
	{
		answer = response;
	}

	public static void Load()
	{
		loaded = true;
		Debug.Log("[billing] loaded");
	}

	public static void StopInAppBilling()
	{
		loaded = false;
		Debug.Log("[billing] stopped");
	}

	public static void PurchaseItem(string productId)
	{
		Debug.Log("[billing] purchase " + productId + ": " + answer);
		GameObject receiver = Receiver();
		if (!loaded || receiver == null)
		{
			Debug.Log("[billing] no billing service to answer");
			return;
		}
		receiver.SendMessage("OnRequestPurchaseResponse", answer);
	}

	public static void UpdatePurchase(PurchaseInfo info)
	{
		Debug.Log("[billing] purchase state " + info.productId + ": " + info.purchaseState);
	}

	private static GameObject Receiver()
	{
		foreach (GameObject go in Engine.SceneObjects())
		{
			foreach (Component c in go.components)
			{
				if (c.GetType().Name == "MyUnityGameObjectReceiver") return go;
			}
		}
		return null;
	}
}

// One purchase as the plug-in reports it in JSON.
public class PurchaseInfo
{
	public string orderId;
	public string productId;
	public int purchaseState;
}
