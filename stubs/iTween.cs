// A small working replacement of iTween, written from its callers in src/: each call adds a tween
// to the object that moves, turns or scales its transform frame by frame on game time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { spring, easeInQuad, easeInOutExpo, easeInOutBack }
	public enum LoopType { none, pingPong }

	Vector3 from, to;
	Action<Vector3> apply;
	float time, delay, elapsed;
	EaseType easeType;
	LoopType loopType;

	// Keys are matched in any case: callers write both "delay" and "Delay".
	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 position = target.transform.position;
		Vector3 to = new Vector3 (Get (args, "x", position.x), Get (args, "y", position.y), Get (args, "z", position.z));
		Launch (target, args, position, to, v => target.transform.position = v);
	}

	public static void MoveBy (GameObject target, Hashtable args)
	{
		Vector3 position = target.transform.position;
		Launch (target, args, position, position + Amount (args), v => target.transform.position = v);
	}

	// The amounts are fractions of a full turn.
	public static void RotateBy (GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.rotation.eulerAngles;
		Launch (target, args, angles, angles + 360 * Amount (args), v => target.transform.rotation.eulerAngles = v);
	}

	public static void ScaleAdd (GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		Launch (target, args, scale, scale + Amount (args), v => target.transform.localScale = v);
	}

	static Vector3 Amount (Hashtable args)
	{
		return new Vector3 (Get (args, "x", 0), Get (args, "y", 0), Get (args, "z", 0));
	}

	static float Get (Hashtable args, string key, float otherwise)
	{
		return args.Contains (key) ? Convert.ToSingle (args [key]) : otherwise;
	}

	static void Launch (GameObject target, Hashtable args, Vector3 from, Vector3 to, Action<Vector3> apply)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.from = from;
		tween.to = to;
		tween.apply = apply;
		tween.time = Get (args, "time", 1);
		tween.delay = Get (args, "delay", 0);
		// An easeType must be given here, or the cast of the missing value throws. Real iTween
		// falls back to easeOutExpo.
		tween.easeType = args ["easeType"] is string ease ? Enum.Parse<EaseType> (ease) : (EaseType)args ["easeType"];
		tween.loopType = args ["loopType"] is string loop ? Enum.Parse<LoopType> (loop) : (LoopType)(args ["loopType"] ?? LoopType.none);
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		float done = (elapsed - delay) / time;
		if (loopType == LoopType.pingPong)
			done = 1 - Math.Abs (done % 2 - 1);
		else if (done >= 1)
			Destroy (this);
		apply (from + (to - from) * Ease (Math.Min (done, 1)));
	}

	float Ease (float t)
	{
		switch (easeType) {
		case EaseType.spring:
			return 1 - MathF.Cos (t * MathF.PI * 4.5f) * (1 - t) * (1 - t);
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeInOutExpo:
			if (t == 0 || t == 1)
				return t;
			return t < 0.5f ? MathF.Pow (2, 20 * t - 10) / 2 : 1 - MathF.Pow (2, 10 - 20 * t) / 2;
		default:
			float s = 1.70158f * 1.525f;
			return t < 0.5f ? 2 * t * t * ((s + 1) * 2 * t - s) : 1 + 2 * (t - 1) * (t - 1) * ((s + 1) * 2 * (t - 1) + s);
		}
	}
}
