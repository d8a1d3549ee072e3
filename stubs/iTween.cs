// Stand-in for the iTween plugin: MoveTo (world x, y), ScaleTo (x, y) and RotateTo (z) tween the target
// linearly over "time" seconds, then send "oncomplete" to "oncompletetarget" (no receiver needed) and
// remove themselves; "LoopType" "pingPong" goes back and forth until the tween is removed.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public bool isRunning;
	Hashtable args;
	int kind;
	Vector3 from, to;
	float time, elapsed;

	/// <summary>Keys are read without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) { h[args[i]] = args[i + 1]; }
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, 0);
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, 1);
	public static void RotateTo(GameObject target, Hashtable args) => Add(target, args, 2);

	static void Add(GameObject target, Hashtable args, int kind)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.kind = kind;
		t.from = t.to = t.Value;
		if (args.ContainsKey("x")) { t.to.x = Convert.ToSingle(args["x"]); }
		if (args.ContainsKey("y")) { t.to.y = Convert.ToSingle(args["y"]); }
		if (args.ContainsKey("z")) { t.to.z = Convert.ToSingle(args["z"]); }
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.isRunning = true;
	}

	Vector3 Value
	{
		get => kind == 0 ? transform.position : kind == 1 ? transform.localScale : transform.eulerAngles;
		set { if (kind == 0) { transform.position = value; } else if (kind == 1) { transform.localScale = value; } else { transform.eulerAngles = value; } }
	}

	void Update()
	{
		if (!isRunning) { return; }
		elapsed += Time.deltaTime;
		float t = Mathf.Min(elapsed / time, 1f);
		Value = from + (to - from) * t;
		if (t < 1f) { return; }
		if ("pingPong".Equals(args["looptype"] as string, StringComparison.OrdinalIgnoreCase))
		{
			(from, to) = (to, from);
			elapsed = 0;
			return;
		}
		isRunning = false;
		if (args["oncomplete"] is string message) { UnityEngine.Engine.Send(args["oncompletetarget"] as GameObject ?? gameObject, message, null, false, false); }
		Destroy(this);
	}
}
