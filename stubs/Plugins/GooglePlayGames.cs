// SKELETON (to be replaced): stand-in for the Google Play Games plug-in.
namespace GooglePlayGames.BasicApi {
	public struct PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}
namespace GooglePlayGames {
	using GooglePlayGames.BasicApi;
	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
		public static PlayGamesPlatform Activate() => Instance;
		public bool IsAuthenticated() => false;
		public void SignOut() { }
	}
}
