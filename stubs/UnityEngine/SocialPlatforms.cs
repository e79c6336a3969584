// Stand-in for the Unity engine (UnityEngine.Social / UnityEngine.SocialPlatforms): the social API forwarding to Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	// Unity's default platform: the user is not signed in until Authenticate; reports succeed only for a signed-in
	// user (they are not kept: nothing reads them back).
	public class Local : ISocialPlatform
	{
		sealed class User : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		readonly User user = new User();
		public ILocalUser localUser { get { return user; } }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(user.authenticated); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(user.authenticated); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}
