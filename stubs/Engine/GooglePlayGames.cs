// Stand-in for Google Play Games (GooglePlayGames), a sign-in service: Activate makes it Social.Active; the local
// user signs in; reported achievements and scores are kept; the UIs write what they would show to the log.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public readonly List<string> achievements = new List<string>();
        public readonly List<long> scores = new List<long>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void SignOut() { authenticated = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores.Add(score);
            callback(authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log("Achievements unlocked: " + string.Join(", ", achievements)); }
        public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("Leaderboard " + leaderboardId + ": " + string.Join(", ", scores)); }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// GooglePlayServiceController imports this namespace and calls nothing from it.
    /// </summary>
    static class Namespace { }
}

namespace Google.Play.Common
{
    /// <summary>
    /// Button_GPG imports this namespace and calls nothing from it.
    /// </summary>
    static class Namespace { }
}
