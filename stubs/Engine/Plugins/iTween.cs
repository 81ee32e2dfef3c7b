// Stand-in for the iTween plug-in: MoveTo moves the object over its time, then sends its
// oncomplete message to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 start, target;
	bool isLocal;
	float time, elapsed;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>()) DestroyImmediate(running);
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.target = (Vector3)args["position"];
		tween.start = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.oncomplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		// The move here is linear, while iTween's default ease is easeOutExpo.
		Vector3 now = Vector3.Lerp(start, target, time <= 0f ? 1f : elapsed / time);
		if (isLocal) transform.localPosition = now; else transform.position = now;
		if (elapsed < time) return;
		DestroyImmediate(this);
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
	}
}
