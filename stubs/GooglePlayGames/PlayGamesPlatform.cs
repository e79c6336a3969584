// Stand-in for the Google Play Games plugin: sign-in, leaderboard/achievement reports and saved
// games, kept in this process. Saved games live in PlayGamesPlatform.SavedGames by file name.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;

		// The service's state, for tests to read or preset: saved game bytes by file name, best
		// score by leaderboard, progress by achievement.
		public static readonly Dictionary<string, byte[]> SavedGames = new Dictionary<string, byte[]>();
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

		public static bool DebugLogEnabled { get; set; }

		readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
		readonly ISavedGameClient mSavedGameClient = new MemorySavedGameClient();

		public static PlayGamesPlatform Instance
		{
			get { if (sInstance == null) sInstance = new PlayGamesPlatform(); return sInstance; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// The configuration is ignored, so saved games work whether or not EnableSavedGames
			// was called; the Google Play Games plugin needs saved games enabled in its
			// configuration before SavedGame can be used.
			if (sInstance == null) sInstance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return mLocalUser; } }

		public ISavedGameClient SavedGame { get { return mSavedGameClient; } }

		public void SignOut() { mLocalUser.authenticated = false; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			// Keeps only the highest score per board and reports success even when no player is
			// signed in; the plugin sends the score to Google Play and calls back false when the
			// local user is not authenticated.
			if (!Scores.TryGetValue(board, out best) || score > best) Scores[board] = score;
			if (callback != null) callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Overwrites the stored progress and reports success without checking sign-in; the
			// plugin calls back false when the local user is not authenticated.
			Achievements[achievementID] = progress;
			if (callback != null) callback(true);
		}
	}

	// The device's player: signing in always succeeds.
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }

	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }

			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public enum SavedGameRequestStatus { Success = 1, BadInputError = -4 }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	// The description and played time are not kept: nothing reads them back.
	public struct SavedGameMetadataUpdate
	{
		public struct Builder
		{
			public Builder WithUpdatedDescription(string description) { return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { return this; }

			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	class MemorySavedGame : ISavedGameMetadata
	{
		public string Filename { get; set; }
	}

	// Saved games in PlayGamesPlatform.SavedGames; opening a missing one creates it empty.
	class MemorySavedGameClient : ISavedGameClient
	{
		static Dictionary<string, byte[]> Store { get { return PlayGamesPlatform.SavedGames; } }

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Store.ContainsKey(filename)) Store[filename] = new byte[0];
			callback(SavedGameRequestStatus.Success, new MemorySavedGame { Filename = filename });
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			byte[] data;
			if (Store.TryGetValue(metadata.Filename, out data)) completedCallback(SavedGameRequestStatus.Success, data);
			else completedCallback(SavedGameRequestStatus.BadInputError, null);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Store[metadata.Filename] = updatedBinaryData;
			callback(SavedGameRequestStatus.Success, metadata);
		}
	}
}
