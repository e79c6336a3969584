// Stand-in for iTween (Bob Berkebile's tweening library): ValueTo tweens a float from "from" to
// "to" over "time" seconds (after "delay"), sending "onupdate" with the value each frame and
// "oncomplete" (with "oncompleteparams") at the end, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad }

	Hashtable args;
	float from, to, time, delay, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = System.Convert.ToSingle(args["from"]);
		tween.to = System.Convert.ToSingle(args["to"]);
		tween.time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update()
	{
		bool unscaled = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f) { delay -= dt; return; }

		elapsed += dt;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (args.Contains("easetype") && (EaseType)args["easetype"] == EaseType.easeOutQuad) t = -t * (t - 2f);
		Send("onupdate", from + (to - from) * t);
		if (elapsed < time) return;

		Send("oncomplete", args["oncompleteparams"]);
		Destroy(this);
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key)) return;
		GameObject receiver = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (value == null) receiver.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}
}
