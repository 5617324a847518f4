// Stand-in for the iTween tweening library: each tween is a component on the tweened object that
// moves the real transform (or a value) over game time with the named ease and loop, then sends
// onstart/onupdate/oncomplete by SendMessage to their target. Option names match without regard to
// case; numbers may be int, float or double. DrawPath draws nothing.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
		easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}
	public enum LoopType { none, loop, pingPong }

	public string type, method, tweenName;
	Hashtable args;
	float duration, delay, elapsed;
	bool begun, reverse;
	EaseType ease;
	LoopType loop;
	Vector3 from, to;
	Vector3[] path;
	float[] valueFrom, valueTo;
	object valueKind;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade", "to"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }

	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }
	public static void StopByName(string name) { foreach (iTween t in FindObjectsOfType<iTween>().Where(t => t.tweenName == name)) t.Dispose(); }
	public static void DrawPath(Vector3[] path) { }
	public static void DrawPath(Transform[] path) { }

	public static void PutOnPath(GameObject target, Vector3[] path, float percent) { target.transform.position = PointOnPath(path, percent); }
	public static void PutOnPath(GameObject target, Transform[] path, float percent) { PutOnPath(target, path.Select(t => t.position).ToArray(), percent); }

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		var h = new Hashtable();
		foreach (DictionaryEntry e in args) h[((string)e.Key).ToLowerInvariant()] = e.Value;
		if (type != "value")
			foreach (iTween running in target.GetComponents<iTween>().Where(t => t.begun && t.type == type)) running.Dispose();
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = h;
		tween.tweenName = h["name"] as string;
		tween.delay = h.Contains("delay") ? Num(h["delay"]) : 0;
		tween.ease = h.Contains("easetype") ? (h["easetype"] is EaseType ? (EaseType)h["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), h["easetype"].ToString(), true)) : EaseType.easeOutExpo;
		tween.loop = h.Contains("looptype") ? (h["looptype"] is LoopType ? (LoopType)h["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), h["looptype"].ToString(), true)) : LoopType.none;
		tween.duration = h.Contains("time") ? Num(h["time"]) : 1;
		// From-tweens jump to the given state at once and tween back.
		if (method == "from") tween.Begin();
	}

	static float Num(object o) { return Convert.ToSingle(o); }
	static Vector3 Vec(object o, Vector3 fallback)
	{
		if (o is Vector3) return (Vector3)o;
		if (o is Vector2) return (Vector2)o;
		if (o is Transform) return ((Transform)o).position;
		if (o is IConvertible) return Vector3.one * Num(o);
		return fallback;
	}
	bool Local { get { return args.Contains("islocal") && (bool)args["islocal"]; } }
	Vector3 Axes(Vector3 v, float scale)
	{
		if (args.Contains("x")) v.x = Num(args["x"]) * scale;
		if (args.Contains("y")) v.y = Num(args["y"]) * scale;
		if (args.Contains("z")) v.z = Num(args["z"]) * scale;
		return v;
	}

	Vector3 Position { get { return Local ? transform.localPosition : transform.position; } set { if (Local) transform.localPosition = value; else transform.position = value; } }
	Vector3 Euler { get { return Local ? transform.localEulerAngles : transform.eulerAngles; } set { if (Local) transform.localEulerAngles = value; else transform.eulerAngles = value; } }

	// Takes the start and end values when the delay has passed.
	void Begin()
	{
		begun = true;
		switch (type)
		{
			case "move":
				from = Position;
				if (args.Contains("path"))
				{
					object p = args["path"];
					Vector3[] points = p is Transform[] ? ((Transform[])p).Select(t => t.position).ToArray() : (Vector3[])p;
					bool toPath = !args.Contains("movetopath") || (bool)args["movetopath"];
					path = toPath ? new[] { Position }.Concat(points).ToArray() : points;
					if (args.Contains("speed")) duration = Length(path) / Num(args["speed"]);
					break;
				}
				// Adds the amount to the world position, or to the local position with islocal,
				// and reads no space option, whereas iTween's MoveBy translates along the object's
				// own axes by default (Space.Self).
				if (method == "by") to = from + (args.Contains("amount") ? Vec(args["amount"], Vector3.zero) : Axes(Vector3.zero, 1));
				else to = args.Contains("position") ? Vec(args["position"], from) : Axes(from, 1);
				if (method == "from") { Vector3 t = to; to = from; from = t; Position = from; }
				if (args.Contains("speed")) duration = Vector3.Distance(from, to) / Num(args["speed"]);
				break;
			case "rotate":
				from = Euler;
				// Adds to the Euler angles and reads no space option, whereas iTween's RotateBy
				// turns about the object's own axes by default.
				if (method == "by") to = from + (args.Contains("amount") ? Vec(args["amount"], Vector3.zero) * 360 : Axes(Vector3.zero, 360));
				else
				{
					to = args.Contains("rotation") ? (args["rotation"] is Transform ? ((Transform)args["rotation"]).eulerAngles : Vec(args["rotation"], from)) : Axes(from, 1);
					// The shorter way round on each axis.
					for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.Repeat(to[i] - from[i] + 180, 360) - 180;
				}
				break;
			case "scale":
				from = transform.localScale;
				to = args.Contains("scale") ? (args["scale"] is Transform ? ((Transform)args["scale"]).localScale : Vec(args["scale"], from)) : Axes(from, 1);
				if (method == "from") { Vector3 t = to; to = from; from = t; transform.localScale = from; }
				break;
			case "shake":
				from = Position;
				to = args.Contains("amount") ? Vec(args["amount"], Vector3.zero) : Axes(Vector3.zero, 1);
				break;
			case "fade":
				from = new Vector3(Alpha(), 0, 0);
				to = new Vector3(args.Contains("alpha") ? Num(args["alpha"]) : args.Contains("amount") ? Num(args["amount"]) : 0, 0, 0);
				break;
			case "value":
				valueKind = args["from"];
				valueFrom = Parts(args["from"]);
				valueTo = Parts(args["to"]);
				break;
		}
		Send("onstart", null);
	}

	static float[] Parts(object o)
	{
		if (o is Vector3) { var v = (Vector3)o; return new[] { v.x, v.y, v.z }; }
		if (o is Vector2) { var v = (Vector2)o; return new[] { v.x, v.y }; }
		if (o is Color) { var c = (Color)o; return new[] { c.r, c.g, c.b, c.a }; }
		return new[] { Num(o) };
	}

	object Value(float e)
	{
		float[] v = valueFrom.Select((a, i) => a + (valueTo[i] - a) * e).ToArray();
		if (valueKind is Vector3) return new Vector3(v[0], v[1], v[2]);
		if (valueKind is Vector2) return new Vector2(v[0], v[1]);
		if (valueKind is Color) return new Color(v[0], v[1], v[2], v[3]);
		return v[0];
	}

	float Alpha()
	{
		var sr = GetComponent<SpriteRenderer>();
		return sr != null ? sr.color.a : renderer != null ? renderer.material.color.a : 1;
	}

	void Update()
	{
		// Always advances by Time.deltaTime because the ignoretimescale option is not read,
		// whereas iTween then counts real time.
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
		Apply(Ease(ease, reverse ? 1 - t : t), t);
		if (!Alive(this)) return;
		if (type == "value") Send("onupdate", Value(Ease(ease, reverse ? 1 - t : t)));
		else Send("onupdate", args["onupdateparams"]);
		if (t < 1 || !Alive(this)) return;
		Send("oncomplete", args["oncompleteparams"]);
		if (loop == LoopType.none) Dispose();
		else { elapsed = delay; if (loop == LoopType.pingPong) reverse = !reverse; }
	}

	void Apply(float e, float t)
	{
		switch (type)
		{
			case "move":
				if (path == null) { Position = from + (to - from) * e; break; }
				Position = PointOnPath(path, e);
				// Only orienttopath turns the object in this stub, and the looktarget and looktime
				// options of iTween's MoveTo are not read.
				if (args.Contains("orienttopath") && (bool)args["orienttopath"])
				{
					float ahead = args.Contains("lookahead") ? Num(args["lookahead"]) : 0.05f;
					Vector3 look = PointOnPath(path, Math.Min(1, e + ahead)) - Position;
					if (look.sqrMagnitude > 0)
					{
						Vector3 was = transform.eulerAngles, now = Quaternion.LookRotation(look).eulerAngles;
						string axis = args["axis"] as string;
						if (axis == "x") now = new Vector3(now.x, was.y, was.z);
						if (axis == "y") now = new Vector3(was.x, now.y, was.z);
						if (axis == "z") now = new Vector3(was.x, was.y, now.z);
						transform.eulerAngles = now;
					}
				}
				break;
			case "rotate": Euler = from + (to - from) * e; break;
			case "scale": transform.localScale = from + (to - from) * e; break;
			case "shake":
				Position = t >= 1 ? from : from + Vector3.Scale(to, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - t);
				break;
			case "fade":
				float a = from.x + (to.x - from.x) * e;
				foreach (Renderer r in (args.Contains("includechildren") && !(bool)args["includechildren"] ? new[] { renderer } : GetComponentsInChildren<Renderer>()))
				{
					var sr = r as SpriteRenderer;
					if (sr != null) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
					else { Color c = r.material.color; r.material.color = new Color(c.r, c.g, c.b, a); }
				}
				break;
		}
	}

	void Send(string callback, object value)
	{
		string name = args[callback] as string;
		if (name == null) return;
		GameObject target = args[callback + "target"] as GameObject ?? gameObject;
		if (target) target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose() { Destroy(this); enabled = false; }

	static float Length(Vector3[] path)
	{
		float d = 0;
		for (int i = 1; i < path.Length; i++) d += Vector3.Distance(path[i - 1], path[i]);
		return d;
	}

	// A Catmull-Rom spline through the points, its ends extended by their last step.
	static Vector3 PointOnPath(Vector3[] points, float t)
	{
		if (points.Length == 1) return points[0];
		var p = new Vector3[points.Length + 2];
		Array.Copy(points, 0, p, 1, points.Length);
		p[0] = points[0] + (points[0] - points[1]);
		p[p.Length - 1] = points[points.Length - 1] + (points[points.Length - 1] - points[points.Length - 2]);
		int sections = p.Length - 3;
		int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = p[i], b = p[i + 1], c = p[i + 2], d = p[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static float Ease(EaseType e, float t)
	{
		string n = e.ToString();
		if (e == EaseType.linear) return t;
		if (e == EaseType.spring) return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		if (e == EaseType.punch) return Mathf.Sin(t * Mathf.PI * 4) * (1 - t);
		Func<float, float> easeIn = In(n.Substring(n.StartsWith("easeInOut") ? 9 : n.StartsWith("easeIn") ? 6 : 7));
		if (n.StartsWith("easeInOut")) return t < 0.5f ? easeIn(t * 2) / 2 : 1 - easeIn((1 - t) * 2) / 2;
		if (n.StartsWith("easeIn")) return easeIn(t);
		return 1 - easeIn(1 - t);
	}

	static Func<float, float> In(string curve)
	{
		switch (curve)
		{
			case "Quad": return t => t * t;
			case "Cubic": return t => t * t * t;
			case "Quart": return t => t * t * t * t;
			case "Quint": return t => t * t * t * t * t;
			case "Sine": return t => 1 - Mathf.Cos(t * Mathf.PI / 2);
			case "Expo": return t => t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			case "Circ": return t => 1 - Mathf.Sqrt(1 - t * t);
			case "Back": return t => t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return t => t == 0 || t == 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Mathf.Sin((t - 1.075f) * 2 * Mathf.PI / 0.3f);
			default: return t => 1 - Bounce(1 - t);
		}
	}

	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
	}
}
