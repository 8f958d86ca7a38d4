// Stand-in for Play Games (GooglePlayGames.PlayGamesPlatform): a local player who always signs in,
// and a leaderboard and achievements kept in memory; their screens are logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void Activate() => Social.Active = new PlayGamesPlatform();

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback) => callback(true);

        /// <summary>
        /// The callback runs before this method returns, as in the other calls here, whereas the
        /// real platform calls back once its service answers.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bestScores[board] = bestScores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            this.progress[achievementID] = progress;
            callback(true);
        }

        public void ShowLeaderboardUI() => Debug.Log("Leaderboard: " + string.Join(", ", bestScores));

        public void ShowAchievementsUI() => Debug.Log("Achievements: " + string.Join(", ", progress));
    }
}
