// Stand-in for Unity's Social API and the Play Games leaderboard service behind it, not their code:
// no sign-in and no server. Each report is recorded by leaderboard id and printed, and the callback
// is told it went through.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Every report so far, in order: the leaderboard id and the score.</summary>
        public static readonly List<KeyValuePair<string, long>> reports = new List<KeyValuePair<string, long>>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reports.Add(new KeyValuePair<string, long>(board, score));
            Console.WriteLine("leaderboard " + board + ": " + score);
            callback(true);
        }
    }
}
