// Stand-in for iTween, the third-party tween library: MoveTo and ScaleTo tween an object's
// position (world or local) or scale over "time" after "delay", with a linear, bounce or spring
// ease, then send "oncomplete" to "oncompletetarget" (the object itself by default). The iTween
// component stays on the object while its tween runs; a new tween of the same kind replaces it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool scale, local, begun;
	float time, delay, elapsed;
	string ease, oncomplete;
	GameObject completeTarget;
	float? toX, toY, toZ;
	Vector3 from, to;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) => Launch (target, args, false);
	public static void ScaleTo (GameObject target, Hashtable args) => Launch (target, args, true);

	static void Launch (GameObject target, Hashtable args, bool scale)
	{
		foreach (iTween running in target.components.OfType<iTween> ().Where (r => r.scale == scale).ToArray ()) {
			running.destroyed = true;
			target.components.Remove (running);
		}
		iTween t = target.AddComponent<iTween> ();
		t.scale = scale;
		t.local = args ["islocal"] is bool b && b;
		t.time = Number (args, "time") ?? 1;
		t.delay = Number (args, "delay") ?? 0;
		t.ease = (args ["easetype"] as string ?? "linear").ToLowerInvariant ();
		t.oncomplete = args ["oncomplete"] as string;
		t.completeTarget = args ["oncompletetarget"] as GameObject ?? target;
		t.toX = Number (args, "x");
		t.toY = Number (args, "y");
		t.toZ = Number (args, "z");
	}

	static float? Number (Hashtable args, string key) => args [key] == null ? null : Convert.ToSingle (args [key]);

	Vector3 Current {
		get => scale ? transform.localScale : local ? transform.localPosition : transform.position;
		set {
			if (scale) transform.localScale = value;
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			from = Current;
			to = new Vector3 (toX ?? from.x, toY ?? from.y, toZ ?? from.z);
		}
		float t = time <= 0 ? 1 : Mathf.Clamp ((elapsed - delay) / time, 0, 1);
		Current = from + (to - from) * Ease (t);
		if (t < 1) return;
		Destroy (this);
		if (oncomplete != null && completeTarget) completeTarget.SendMessage (oncomplete, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Share of the way at time share t; 0 at the start and 1 at the end.</summary>
	float Ease (float t)
	{
		switch (ease) {
		case "bounce":
			return 1 - Math.Abs ((float)Math.Cos (t * Math.PI * 3.5)) * (1 - t) * (1 - t);
		case "spring":
			return 1 - (float)Math.Cos (t * Math.PI * 2.5) * (1 - t) * (1 - t);
		default:
			return t;
		}
	}
}
