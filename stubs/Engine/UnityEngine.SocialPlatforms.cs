// Stand-in for UnityEngine.SocialPlatforms: the platform interfaces that Social forwards to, and Local, the platform
// that is active until another is set, on which nobody signs in.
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
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public void ShowAchievementsUI() { }
    }
}
