// Stand-in for iTween (outside code, not in this repository): MoveTo and ScaleTo move or scale an
// object to a target over "time" seconds of frames, then send "onComplete" to "onCompleteTarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private bool scaling;
	private bool local;
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private string onComplete;
	private GameObject onCompleteTarget;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false, (Vector3)args["position"]);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true, (Vector3)args["scale"]);
	}

	private static void Launch(GameObject target, Hashtable args, bool scaling, Vector3 to)
	{
		// A new tween of the same kind replaces the one running, as iTween does.
		foreach (Component c in target.components.ToArray())
		{
			if (c is iTween running && running.scaling == scaling) Destroy(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.scaling = scaling;
		tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.to = to;
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.onComplete = args["onComplete"] as string;
		tween.onCompleteTarget = (args["onCompleteTarget"] as GameObject) ?? target;
		tween.from = tween.Current();
	}

	private Vector3 Current()
	{
		if (scaling) return transform.localScale;
		return local ? transform.localPosition : transform.position;
	}

	private void Apply(Vector3 value)
	{
		if (scaling) transform.localScale = value;
		else if (local) transform.localPosition = value;
		else transform.position = value;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(from + (to - from) * t);
		if (t < 1f) return;
		Destroy(this);
		if (onComplete != null) onCompleteTarget.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
	}
}
