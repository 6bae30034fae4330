// Stand-in for iTween: MoveTo, MoveBy, ScaleTo, RotateBy and ShakePosition run by the host loop over
// their time after their delay (every ease is linear), then send oncomplete to its target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveBy, Scale, RotateBy, Shake }

	class Tween
	{
		public GameObject target;
		public Kind kind;
		public Hashtable args;
		public float start, duration;
		public bool begun, loop;
		public Vector3 from, to;
	}

	static readonly List<Tween> tweens = new List<Tween> ();

	static iTween ()
	{
		Host.FrameTick += Tick;
		Host.Resetting += tweens.Clear;
	}

	/// <summary>Pairs of key and value; keys are matched whatever their case.</summary>
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Add (target, Kind.Move, args); }
	public static void MoveBy (GameObject target, Hashtable args) { Add (target, Kind.MoveBy, args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Add (target, Kind.Scale, args); }
	public static void RotateBy (GameObject target, Hashtable args) { Add (target, Kind.RotateBy, args); }
	public static void ShakePosition (GameObject target, Hashtable args) { Add (target, Kind.Shake, args); }


	static float Number (Hashtable args, string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle (v);
	}

	static void Add (GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;
		if (args == null || args.Count == 0) args = new Hashtable ();
		Hashtable table = new Hashtable (StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) table[e.Key] = e.Value;
		// Every looptype except none, pingPong included, restarts from the start here. iTween's
		// pingPong instead runs back to the start before repeating.
		object loop = table["looptype"];
		tweens.Add (new Tween {
			target = target, kind = kind, args = table,
			start = Time.time + Number (table, "delay", 0f),
			duration = Number (table, "time", 1f),
			loop = loop != null && loop.ToString () != "none"
		});
	}

	static void Begin (Tween t)
	{
		Transform tr = t.target.transform;
		Hashtable a = t.args;
		t.begun = true;
		// As iTween does when a tween starts (after its delay): a running tween of the same kind on the object stops.
		tweens.RemoveAll (o => o != t && o.begun && o.target == t.target && o.kind == t.kind);
		switch (t.kind) {
		case Kind.Move:
			t.from = tr.position;
			t.to = new Vector3 (Number (a, "x", t.from.x), Number (a, "y", t.from.y), Number (a, "z", t.from.z));
			if (a["position"] is Vector3) t.to = (Vector3)a["position"];
			break;
		case Kind.MoveBy:
			t.from = tr.localPosition;
			t.to = t.from + new Vector3 (Number (a, "x", 0), Number (a, "y", 0), Number (a, "z", 0));
			break;
		case Kind.Scale:
			t.from = tr.localScale;
			t.to = new Vector3 (Number (a, "x", t.from.x), Number (a, "y", t.from.y), Number (a, "z", t.from.z));
			if (a["scale"] is Vector3) t.to = (Vector3)a["scale"];
			break;
		case Kind.RotateBy:
			t.from = tr.localEulerAngles;
			t.to = t.from + new Vector3 (Number (a, "x", 0), Number (a, "y", 0), Number (a, "z", 0)) * 360f;
			break;
		case Kind.Shake:
			t.from = tr.localPosition;
			t.to = new Vector3 (Number (a, "x", 0), Number (a, "y", 0), Number (a, "z", 0));
			break;
		}
	}

	static void Apply (Tween t, float p)
	{
		Transform tr = t.target.transform;
		switch (t.kind) {
		case Kind.Move: tr.position = Vector3.Lerp (t.from, t.to, p); break;
		case Kind.MoveBy: tr.localPosition = Vector3.Lerp (t.from, t.to, p); break;
		case Kind.Scale: tr.localScale = Vector3.Lerp (t.from, t.to, p); break;
		case Kind.RotateBy: tr.localEulerAngles = Vector3.Lerp (t.from, t.to, p); break;
		case Kind.Shake:
			// iTween shakes by a random offset within the amount on each frame. In this stub, the
			// offset flips sign between even and odd frames and shrinks linearly to zero at the
			// end.
			float k = p >= 1f ? 0f : (1f - p) * (Time.frameCount % 2 == 0 ? 1f : -1f);
			tr.localPosition = t.from + t.to * k;
			break;
		}
	}

	static void Tick ()
	{
		foreach (Tween t in tweens.ToList ()) {
			if (!tweens.Contains (t)) continue;
			if (t.target == null) {
				tweens.Remove (t);
				continue;
			}
			if (Time.time < t.start - 1e-4f) continue;
			if (!t.begun) Begin (t);
			float p = t.duration <= 0 ? 1f : Mathf.Clamp01 ((Time.time - t.start) / t.duration);
			Apply (t, p);
			if (p < 1f) continue;
			if (t.loop) {
				t.start = Time.time;
				Apply (t, 0f);
				continue;
			}
			tweens.Remove (t);
			string method = t.args["oncomplete"] as string;
			if (string.IsNullOrEmpty (method)) continue;
			GameObject receiver = t.args["oncompletetarget"] as GameObject ?? t.target;
			if (receiver != null) receiver.SendMessage (method, t.args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
