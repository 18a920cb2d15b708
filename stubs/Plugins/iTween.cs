// Stand-in for the iTween plugin: the tweens the game calls, really run frame by frame.
// Each call adds an iTween component to the target; it waits "delay", interpolates over "time" with the ease,
// sends "onupdate" (ValueTo) or moves/scales the transform, then sends "oncomplete" and removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuart,
		easeOutExpo
	}

	private enum Kind { Value, MoveTo, MoveBy, ScaleTo, ScaleBy }

	private const float DefaultTime = 1f;
	private const EaseType DefaultEase = EaseType.easeOutExpo;

	private Kind kind;
	private Dictionary<string, object> args;
	private bool configured;
	private bool running;
	private bool finished;
	private double elapsed;
	private float duration;
	private float delay;
	private EaseType ease;
	private bool isLocal;
	private object fromValue;
	private object toValue;

	#region The calls

	/// <summary>Pairs of key and value into the hashtable the other calls take.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Interpolates "from" to "to" (float, Rect, Vector2, Vector3, Color) and sends each value to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	/// <summary>Moves to "position" (or "x", "y", "z"), in world space or, with "islocal", local space.</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }

	/// <summary>Moves by "amount" (or "x", "y", "z") along the object's own axes.</summary>
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

	/// <summary>Scales to "scale" (or "x", "y", "z").</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), Kind.ScaleTo);
	}

	/// <summary>Multiplies the scale by "amount" (or "x", "y", "z").</summary>
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }

	/// <summary>Stops and removes every tween on the object; none of them completes.</summary>
	public static void Stop(GameObject target)
	{
		if (!target) return;
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	/// <summary>Eases a value toward the target at "speed" per second of the frame; call it every frame.</summary>
	public static Vector3 Vector3Update(Vector3 currentValue, Vector3 targetValue, float speed)
	{
		float step = Mathf.Clamp01(speed * Time.deltaTime);
		return currentValue + (targetValue - currentValue) * step;
	}

	private static void Launch(GameObject target, Hashtable table, Kind kind)
	{
		if (!target || table == null) return;
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in table)
		{
			tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}
		tween.duration = tween.ReadFloat("time", DefaultTime);
		tween.delay = tween.ReadFloat("delay", 0f);
		tween.ease = tween.ReadEase();
		tween.isLocal = tween.Read("islocal") is bool && (bool)tween.Read("islocal");
		tween.configured = true;
	}

	#endregion

	#region The frame

	private void Update()
	{
		if (finished) return;
		if (!configured)
		{
			Dispose();
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed <= delay + 1e-5) return;
		if (!running)
		{
			running = true;
			Begin();
			if (finished) return;
		}
		double passed = elapsed - delay;
		float t = duration <= 0 || passed >= duration - 1e-5 ? 1f : (float)(passed / duration);
		Apply(t >= 1f ? 1f : Ease(ease, t));
		if (t >= 1f)
		{
			Finish();
		}
	}

	/// <summary>Reads the start and end values once the delay is over; a newer move or scale of the object replaces a running one.</summary>
	private void Begin()
	{
		if (kind != Kind.Value)
		{
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other != this && other.running && !other.finished && other.Group == Group)
				{
					other.Dispose();
				}
			}
		}
		Transform t = transform;
		switch (kind)
		{
			case Kind.Value:
				fromValue = Read("from");
				toValue = Read("to");
				if (fromValue == null || toValue == null)
				{
					Debug.LogError("iTween Error: ValueTo() requires 'from' and 'to' values.");
					Dispose();
					return;
				}
				if (IsNumber(fromValue) || IsNumber(toValue))
				{
					fromValue = Convert.ToSingle(fromValue);
					toValue = Convert.ToSingle(toValue);
				}
				else if (fromValue is Vector2 && toValue is Vector3)
				{
					toValue = (Vector2)(Vector3)toValue;
				}
				else if (fromValue is Vector3 && toValue is Vector2)
				{
					toValue = (Vector3)(Vector2)toValue;
				}
				if (fromValue.GetType() != toValue.GetType() || !(fromValue is float || fromValue is Rect || fromValue is Vector2 || fromValue is Vector3 || fromValue is Color))
				{
					Debug.LogError("iTween Error: ValueTo() cannot interpolate " + fromValue.GetType().Name + " to " + toValue.GetType().Name + ".");
					Dispose();
					return;
				}
				break;
			case Kind.MoveTo:
				fromValue = isLocal ? t.localPosition : t.position;
				toValue = ReadVector("position", (Vector3)fromValue);
				break;
			case Kind.MoveBy:
				fromValue = t.position;
				toValue = (Vector3)fromValue + t.rotation * ReadVector("amount", Vector3.zero);
				break;
			case Kind.ScaleTo:
				fromValue = t.localScale;
				toValue = ReadVector("scale", (Vector3)fromValue);
				break;
			case Kind.ScaleBy:
				fromValue = t.localScale;
				toValue = Vector3.Scale((Vector3)fromValue, ReadVector("amount", Vector3.one));
				break;
		}
	}

	private void Apply(float e)
	{
		switch (kind)
		{
			case Kind.Value:
				object value = Interpolate(fromValue, toValue, e);
				var onUpdate = Read("onupdate") as string;
				if (!string.IsNullOrEmpty(onUpdate))
				{
					GameObject receiver = ReadTarget("onupdatetarget");
					if (receiver) receiver.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case Kind.MoveTo:
				if (isLocal) transform.localPosition = (Vector3)Interpolate(fromValue, toValue, e);
				else transform.position = (Vector3)Interpolate(fromValue, toValue, e);
				break;
			case Kind.MoveBy:
				transform.position = (Vector3)Interpolate(fromValue, toValue, e);
				break;
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				transform.localScale = (Vector3)Interpolate(fromValue, toValue, e);
				break;
		}
	}

	/// <summary>Ends the tween, then sends "oncomplete" with "oncompleteparams".</summary>
	private void Finish()
	{
		Dispose();
		var onComplete = Read("oncomplete") as string;
		if (string.IsNullOrEmpty(onComplete)) return;
		GameObject receiver = ReadTarget("oncompletetarget");
		if (receiver) receiver.SendMessage(onComplete, Read("oncompleteparams"), SendMessageOptions.DontRequireReceiver);
	}

	private void Dispose()
	{
		if (finished) return;
		finished = true;
		Destroy(this);
	}

	private int Group { get { return kind == Kind.MoveTo || kind == Kind.MoveBy ? 1 : kind == Kind.ScaleTo || kind == Kind.ScaleBy ? 2 : 0; } }

	#endregion

	#region Values

	private object Read(string key)
	{
		object value;
		return args.TryGetValue(key, out value) ? value : null;
	}

	private float ReadFloat(string key, float fallback)
	{
		object value = Read(key);
		return IsNumber(value) ? Convert.ToSingle(value) : fallback;
	}

	/// <summary>A vector key, or the start value with any of "x", "y", "z" given.</summary>
	private Vector3 ReadVector(string key, Vector3 fallback)
	{
		object value = Read(key);
		if (value is Vector3) return (Vector3)value;
		if (value is Vector2) return (Vector2)value;
		var result = fallback;
		result.x = ReadFloat("x", result.x);
		result.y = ReadFloat("y", result.y);
		result.z = ReadFloat("z", result.z);
		return result;
	}

	private GameObject ReadTarget(string key)
	{
		object value = Read(key);
		if (value is GameObject) return (GameObject)value;
		if (value is Component) return ((Component)value).gameObject;
		return gameObject;
	}

	private EaseType ReadEase()
	{
		object value = Read("easetype");
		if (value is EaseType) return (EaseType)value;
		EaseType parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed)) return parsed;
		return DefaultEase;
	}

	private static bool IsNumber(object value)
	{
		return value is float || value is int || value is double || value is long || value is short || value is byte || value is decimal;
	}

	private static float Lerp(float a, float b, float e) { return a + (b - a) * e; }

	private static object Interpolate(object from, object to, float e)
	{
		if (from is float) return Lerp((float)from, (float)to, e);
		if (from is Vector3)
		{
			Vector3 a = (Vector3)from, b = (Vector3)to;
			return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
		}
		if (from is Vector2)
		{
			Vector2 a = (Vector2)from, b = (Vector2)to;
			return new Vector2(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e));
		}
		if (from is Rect)
		{
			Rect a = (Rect)from, b = (Rect)to;
			return new Rect(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.width, b.width, e), Lerp(a.height, b.height, e));
		}
		Color c = (Color)from, d = (Color)to;
		return new Color(Lerp(c.r, d.r, e), Lerp(c.g, d.g, e), Lerp(c.b, d.b, e), Lerp(c.a, d.a, e));
	}

	/// <summary>The eased share of the way at t in [0, 1]; every curve runs from 0 to 1.</summary>
	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuart: return Mathf.Pow(t, 4);
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default: return t;
		}
	}

	#endregion
}
