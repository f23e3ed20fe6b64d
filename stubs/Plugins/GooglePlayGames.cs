// Stand-in for the Google Play Games plug-in: a sign-in service that never authenticates.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public struct PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames {
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public ILocalUser localUser { get; } = new LocalUser();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Debug.Log("PlayGames: initialized");

		// Makes this the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated() => localUser.authenticated;
		public void SignOut() => Debug.Log("PlayGames: signed out");
		/// <summary>
		/// Always answers false and reports nothing, unlike the plug-in, which sends the progress
		/// to Google Play Games when signed in.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, System.Action<bool> callback) => callback(false);
		public void ShowAchievementsUI() => Debug.Log("PlayGames: not signed in, no achievements to show");
	}
}
