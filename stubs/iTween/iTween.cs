// Stand-in for the iTween tweening library, which can't be had here: MoveTo, ScaleTo and ValueTo
// with the keys and ease types that the game uses. Each tween runs as a component on its target,
// so it stops with it, and ends on its exact final value.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCirc,
		easeInBack,
		easeOutExpo,
		easeOutElastic,
		easeOutBounce
	}

	string kind, onupdate;
	bool local, running;
	float time, elapsed;
	EaseType ease;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// To "position", or to "x" and "y" alone; world space unless "islocal" is true.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args["islocal"] is bool b && b;
		Vector3 now = local ? target.transform.localPosition : target.transform.position;
		Vector3 end = args.ContainsKey("position") ? (Vector3)args["position"] : now;
		if (args.ContainsKey("x"))
			end.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y"))
			end.y = Convert.ToSingle(args["y"]);
		Launch(target, args, "move", local, now, end);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", true, target.transform.localScale, (Vector3)args["scale"]);
	}

	/// <summary>
	/// Sends each value, from "from" to "to" (numbers or colours), to the "onupdate" method of the target.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value", false, Number(args["from"]), Number(args["to"]));
	}

	static object Number(object value)
	{
		return value is Color ? value : Convert.ToSingle(value);
	}

	static void Launch(GameObject target, Hashtable args, string kind, bool local, object from, object to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.local = local;
		tween.from = from;
		tween.to = to;
		tween.time = Convert.ToSingle(args["time"]);
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.onupdate = args["onupdate"] as string;
	}

	/// <summary>
	/// A tween whose target was switched off does not go on when it comes back.
	/// </summary>
	void OnEnable()
	{
		if (running)
			Destroy(this);
		running = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		bool done = elapsed >= time;
		object value = done ? to : Blend(Ease(ease, elapsed / time));
		if (kind == "move" && local)
			transform.localPosition = (Vector3)value;
		else if (kind == "move")
			transform.position = (Vector3)value;
		else if (kind == "scale")
			transform.localScale = (Vector3)value;
		else
			gameObject.SendMessage(onupdate, value);
		if (done)
			Destroy(this);
	}

	object Blend(float e)
	{
		if (from is Vector3 a)
			return a + ((Vector3)to - a) * e;
		if (from is Color c)
		{
			Color d = (Color)to;
			return new Color(c.r + (d.r - c.r) * e, c.g + (d.g - c.g) * e, c.b + (d.b - c.b) * e, c.a + (d.a - c.a) * e);
		}
		return (float)from + ((float)to - (float)from) * e;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
			case EaseType.easeOutBounce: return Bounce(t);
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1 / 2.75f)
			return 7.5625f * t * t;
		if (t < 2 / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
