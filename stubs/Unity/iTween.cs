// Stand-in for the iTween tweening plug-in, written from this game's calls to it: FadeTo, MoveTo, MoveBy, MoveAdd,
// RotateTo, ValueTo and MoveUpdate with the keys those calls pass. A tween is a component on its target, updated each
// frame, dying with it; at the end it sets the final value, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutQuad, linear }

	string kind;
	Hashtable args;
	float time, elapsed, eased;
	Vector3 from, to;
	Quaternion start;

	public static Hashtable Hash(params object[] pairs)
	{
		var hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
		return hash;
	}

	public static void FadeTo(GameObject target, Hashtable args) => Add(target, "fade", args, new Vector3(target.guiTexture.color.a, 0), new Vector3(Number(args, "alpha"), 0));
	public static void MoveTo(GameObject target, Hashtable args) => Add(target, "move", args, target.transform.position, (Vector3)args["position"]);
	public static void MoveBy(GameObject target, Hashtable args) => Add(target, "by", args, Vector3.zero, Xyz(args));
	public static void MoveAdd(GameObject target, Hashtable args) => Add(target, "add", args, Vector3.zero, Xyz(args));
	public static void RotateTo(GameObject target, Hashtable args) => Add(target, "rotate", args, Vector3.zero, Xyz(args));
	public static void ValueTo(GameObject target, Hashtable args) => Add(target, "value", args, new Vector3(Number(args, "from"), 0), new Vector3(Number(args, "to"), 0));

	// Called every frame: moves the object part of the way toward position, arriving in about time seconds.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		var t = target.transform;
		t.position = t.position + ((Vector3)args["position"] - t.position) * Mathf.Min(1, Time.deltaTime * 3 / Number(args, "time"));
	}

	static void Add(GameObject target, string kind, Hashtable args, Vector3 from, Vector3 to)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Number(args, "time");
		tween.from = from;
		tween.to = to;
		tween.start = target.transform.rotation;
	}

	static float Number(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;
	static Vector3 Xyz(Hashtable args) => new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Min(1, elapsed / time) : 1;
		float e = EaseType.easeInOutQuad.Equals(args["easetype"]) ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;
		var value = from + (to - from) * e;
		switch (kind)
		{
		case "fade": var c = guiTexture.color; c.a = value.x; guiTexture.color = c; break;
		case "move": transform.position = value; break;
		// MoveBy goes in the object's own space and MoveAdd in world space, both as deltas so a moving parent still carries them.
		case "by": transform.position = transform.position + transform.rotation * (to * (e - eased)); break;
		case "add": transform.position = transform.position + to * (e - eased); break;
		case "rotate": transform.rotation = Lerp(start, Quaternion.Euler(to.x, to.y, to.z), e); break;
		case "value": Engine.SendMessage(gameObject, (string)args["onupdate"], value.x); break;
		}
		eased = e;
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string message) Engine.SendMessage(args["oncompletetarget"] as GameObject ?? gameObject, message);
	}

	static Quaternion Lerp(Quaternion a, Quaternion b, float t)
	{
		float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
		var q = new Quaternion(a.x + (b.x * sign - a.x) * t, a.y + (b.y * sign - a.y) * t, a.z + (b.z * sign - a.z) * t, a.w + (b.w * sign - a.w) * t);
		float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}
}
