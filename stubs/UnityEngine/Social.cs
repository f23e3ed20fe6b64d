// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), a
// sign-in service: the local user never authenticates and no achievement is reported.
using System;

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
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated => false;
		/// <summary>
		/// Authentication always fails here and the callback gets false, whereas Unity's default
		/// local platform signs the local user in.
		/// </summary>
		public void Authenticate(Action<bool> callback) => callback(false);
	}

	class OfflinePlatform : ISocialPlatform
	{
		public ILocalUser localUser { get; } = new LocalUser();
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
		public void ShowAchievementsUI() => Debug.Log("Social: not signed in, no achievements to show");
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new OfflinePlatform();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}
