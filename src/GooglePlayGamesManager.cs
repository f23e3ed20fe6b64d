/*
 * Wraps Google Play Games sign-in, the achievements screen and achievement unlocks behind static
 * members. Init must run first: it activates the platform and sets the inited flag, which SignIn,
 * ToggleLogin and UnlockAchievement check before doing anything. A sign-in result is passed on to
 * Main.instance.SignInComplete.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGamesManager {
  /// <summary>
  /// Stays false until Init finishes, and the guarded methods return silently while it is false.
  /// </summary>
  public static bool inited = false;

  public static string DOG = "ACHIEVEMENT_ID_DOG";
  public static string MOM = "ACHIEVEMENT_ID_MOM";
  public static string ENGINEER = "ACHIEVEMENT_ID_ENGINEER";
  public static string PIANIST = "ACHIEVEMENT_ID_PIANIST";
  public static string CUPID = "ACHIEVEMENT_ID_CUPID";
  public static string AVIATOR = "ACHIEVEMENT_ID_AVIATOR";
  public static string VOICE = "ACHIEVEMENT_ID_VOICE";
  public static string GAMER = "ACHIEVEMENT_ID_GAMER";
  public static string CHEMIST = "ACHIEVEMENT_ID_CHEMIST";
  public static string DETECTIVE = "ACHIEVEMENT_ID_DETECTIVE";

  public static void Init() {
    PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .Build();

    PlayGamesPlatform.InitializeInstance(config);
    // Activate makes Play Games the active Social platform, so the later Social calls are routed
    // to it.
    PlayGamesPlatform.Activate();

    inited = true;
  }


  public static bool IsSignedIn() { 
        return PlayGamesPlatform.Instance.IsAuthenticated();
  }

  internal static void ToggleLogin()
  {
    if (!inited) return;

    if (!IsSignedIn())
    {
      SignIn();
    }
    else
    {
      SignOut();
    }
  }

  public static void SignOut()
  {
    PlayGamesPlatform.Instance.SignOut();
  }

  public static void SignIn() {
        if (!inited) return;

        Social.localUser.Authenticate((bool success) => {
            Main.instance.SignInComplete(success);
        });
    }

  public static void ShowAchievements() {
        // When no one is signed in, this starts sign-in instead of opening the UI, so the caller
        // must call again after sign-in succeeds.
        if (!IsSignedIn()) {
            SignIn();
            return;
        }

        Social.ShowAchievementsUI();

    }

  public static void UnlockAchievement(string id)
  {
    if (!inited) return;

    // Any exception thrown while reporting is caught and ignored.
    try
    {
      // A progress of 100.0 marks the achievement fully unlocked, and the callback logs the same
      // message whether or not the report succeeded.
      Social.ReportProgress(id, 100.0, (bool success) => {
          Debug.Log("Achievement Complete " + id);
      });
    }
    catch (Exception) { }

  }
}
