/*
 * Ten static methods, one per board size 3, 5, 6, 7 or 8 and per kind, each send an int score to
 * Post together with its matching id constant. Post widens the score to long, hands it to
 * Social.ReportScore and writes an error naming the leaderboard only when the callback reports
 * failure. Success is silent, nothing is returned to the caller, and a failed post is not retried,
 * so the log is the only trace of it.
 */
using UnityEngine;

/// <summary>
/// Posts to the Play Games leaderboards through Unity's Social API: for each board size one
/// leaderboard of high scores (HS) and one of total generations (TG).
/// </summary>
public class PlayGamesController : MonoBehaviour
{
    // Leaderboard ids. The real ones come from the Play Console.
    public const string LeaderboardHS3 = "leaderboard_high_score_3";
    public const string LeaderboardTG3 = "leaderboard_total_generations_3";
    public const string LeaderboardHS5 = "leaderboard_high_score_5";
    public const string LeaderboardTG5 = "leaderboard_total_generations_5";
    public const string LeaderboardHS6 = "leaderboard_high_score_6";
    public const string LeaderboardTG6 = "leaderboard_total_generations_6";
    public const string LeaderboardHS7 = "leaderboard_high_score_7";
    public const string LeaderboardTG7 = "leaderboard_total_generations_7";
    public const string LeaderboardHS8 = "leaderboard_high_score_8";
    public const string LeaderboardTG8 = "leaderboard_total_generations_8";

    /// <summary>
    /// There are no methods for size 4, matching the sizes the example accepts.
    /// </summary>
    public static void PostToLeaderboardHS3(int score)
    {
        Post(score, LeaderboardHS3);
    }

    public static void PostToLeaderboardTG3(int score)
    {
        Post(score, LeaderboardTG3);
    }

    public static void PostToLeaderboardHS5(int score)
    {
        Post(score, LeaderboardHS5);
    }

    public static void PostToLeaderboardTG5(int score)
    {
        Post(score, LeaderboardTG5);
    }

    public static void PostToLeaderboardHS6(int score)
    {
        Post(score, LeaderboardHS6);
    }

    public static void PostToLeaderboardTG6(int score)
    {
        Post(score, LeaderboardTG6);
    }

    public static void PostToLeaderboardHS7(int score)
    {
        Post(score, LeaderboardHS7);
    }

    public static void PostToLeaderboardTG7(int score)
    {
        Post(score, LeaderboardTG7);
    }

    public static void PostToLeaderboardHS8(int score)
    {
        Post(score, LeaderboardHS8);
    }

    public static void PostToLeaderboardTG8(int score)
    {
        Post(score, LeaderboardTG8);
    }

    private static void Post(long score, string leaderboardId)
    {
        // The outcome arrives through this callback, not as a return value, so callers cannot tell
        // whether the score was accepted.
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {
            if (!success)
            {
                Debug.LogError("Could not post to " + leaderboardId);
            }
        });
    }
}
