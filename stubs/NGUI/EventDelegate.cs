// Stand-in for NGUI's EventDelegate: a callback, or a method found by name on a target behaviour
// and called with the values of its `parameters`.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs a plain callback, or a target's method found by name through reflection with arguments
/// taken from parameters.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public UnityEngine.Object obj;
		public Type expectedType = typeof(void);
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters = new Parameter[0];

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		for (Type t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
			mMethod = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
				m => m.Name == methodName);
		if (mMethod == null) { Debug.LogError("EventDelegate: no method " + target.GetType() + "." + methodName); return; }
		ParameterInfo[] infos = mMethod.GetParameters();
		mParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++) mParameters[i] = new Parameter { expectedType = infos[i].ParameterType };
	}

	public Parameter[] parameters { get { return mParameters; } }

	public void Execute()
	{
		if (mCallback != null) { mCallback(); return; }
		if (mTarget == null || mMethod == null) return;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++)
			args[i] = mParameters[i] != null && mParameters[i].obj != null ? mParameters[i].obj : null;
		mMethod.Invoke(mTarget, args);
	}

	bool Same(EventDelegate other)
	{
		return mCallback != null ? mCallback == other.mCallback
			: (object)mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		foreach (EventDelegate del in list) if (del.Same(ev)) return;
		list.Add(ev);
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	// As NGUI: a failing delegate is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			try { del.Execute(); }
			catch (Exception ex)
			{
				Debug.LogError(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException.ToString() : ex.ToString());
			}
		}
	}
}
