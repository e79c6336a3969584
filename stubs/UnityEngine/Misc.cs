// Stand-in for the Unity engine (UnityEngine): Debug, Input, Screen, QualitySettings, attributes, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public enum KeyCode { Escape = 27 }

	// keys the host fed are down and up during the next frame
	public static class Input
	{
		internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
		internal static void NextFrame() { current = pending; pending = new HashSet<KeyCode>(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height start at 1280 by 720 and can be set from outside; in Unity both are
		/// read-only and report the actual window size.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
		internal static void Reset() { width = 1280; height = 720; }
		static Screen() { Reset(); }
	}

	public enum AnisotropicFiltering { Enable = 1, ForceEnable = 2 }

	public sealed class QualitySettings : Object
	{
		static int level;
		QualitySettings() { }
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
		internal static void Reset() { level = 0; anisotropicFiltering = AnisotropicFiltering.Enable; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only the one-type constructor exists here; Unity also takes two or three required types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;        // a Coroutine or WWW waited on
		internal double until;       // game time (WaitForSeconds)
		internal int readyFrame;
		internal bool endOfFrame, done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
