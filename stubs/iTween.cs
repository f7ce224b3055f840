// Replaces the iTween plug-in with the members the scripts call. MoveTo moves an object to "position"
// or "x"/"y", or along "path" in straight legs (with "movetopath", the default, it first heads from
// where it is to the path's start), over "time" seconds of game time, with looptype none, loop or
// pingPong and linear easing, calling "onupdate" on "onupdatetarget" with "onupdateparams" each
// update. "orienttopath", "looktarget" and "lookTime" only turn the object and are left out here.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear }

	Vector3[] _points;
	float _time, _elapsed;
	LoopType _loop;
	bool _paused, _punch, _backwards;
	string _onUpdate;
	GameObject _onUpdateTarget;
	object _onUpdateParams;
	Vector3 _amount;
	Quaternion _startRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>A new MoveTo replaces the one the object has.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>().Where(t => !t._punch)) Destroy(old);
		Vector3 from = target.transform.position;
		Vector3[] points;
		if (args.Contains("path"))
		{
			points = (Vector3[])args["path"];
			if (!args.Contains("movetopath") || (bool)args["movetopath"]) points = new[] { from }.Concat(points).ToArray();
		}
		else if (args.Contains("position")) points = new[] { from, (Vector3)args["position"] };
		else points = new[] { from, new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), from.z) };

		iTween tween = target.AddComponent<iTween>();
		tween._points = points;
		tween._time = Number(args, "time", 1);
		tween._loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween._onUpdate = args["onupdate"] as string;
		tween._onUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
		tween._onUpdateParams = args["onupdateparams"];
	}

	/// <summary>Shakes the rotation by amount (degrees), fading out over time, and returns it to where it was.</summary>
	public static void PunchRotation(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._punch = true;
		tween._amount = amount;
		tween._time = time;
		tween._startRotation = target.transform.localRotation;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween._punch) target.transform.localRotation = tween._startRotation;
			Destroy(tween);
		}
	}

	public static void Pause(GameObject target) { foreach (iTween tween in target.GetComponents<iTween>()) tween._paused = true; }
	public static void Resume(GameObject target) { foreach (iTween tween in target.GetComponents<iTween>()) tween._paused = false; }

	static float Number(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update()
	{
		if (_paused) return;
		_elapsed += Time.deltaTime;
		float done = Math.Min(1, _elapsed / Math.Max(_time, 0.0001f));
		if (_punch)
		{
			float shake = (float)Math.Sin(done * Math.PI * 6) * (1 - done);
			transform.localRotation = done < 1 ? _startRotation * Quaternion.Euler(_amount * shake) : _startRotation;
			if (done >= 1) Destroy(this);
			return;
		}
		transform.position = PointAt(_backwards ? 1 - done : done);
		if (_onUpdate != null) _onUpdateTarget.SendMessage(_onUpdate, _onUpdateParams);
		if (done < 1) return;
		if (_loop == LoopType.none) Destroy(this);
		_elapsed = 0;
		if (_loop == LoopType.pingPong) _backwards = !_backwards;
	}

	/// <summary>The point a share of the way along the legs, by length.</summary>
	Vector3 PointAt(float share)
	{
		float length = 0;
		for (int i = 1; i < _points.Length; i++) length += Vector3.Distance(_points[i - 1], _points[i]);
		float left = share * length;
		for (int i = 1; i < _points.Length; i++)
		{
			float leg = Vector3.Distance(_points[i - 1], _points[i]);
			if (left <= leg && leg > 0) return _points[i - 1] + (_points[i] - _points[i - 1]) * (left / leg);
			left -= leg;
		}
		return _points[_points.Length - 1];
	}
}
