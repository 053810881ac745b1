// Stand-in for the Game Center plug-in (GameCenterBinding): never signed in here; records what is reported.
using System.Collections.Generic;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterBinding
{
    public static readonly List<KeyValuePair<string, float>> achievements = new List<KeyValuePair<string, float>>();
    public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

    public static void authenticateLocalPlayer() { Debug.Log("Game Center: no player signed in"); }
    public static bool isPlayerAuthenticated() { return false; }
    public static void reportAchievement(string identifier, float percentComplete) { achievements.Add(new KeyValuePair<string, float>(identifier, percentComplete)); }
    public static void reportScore(long score, string leaderboardId) { scores.Add(new KeyValuePair<string, long>(leaderboardId, score)); }
    /// <summary>
    /// Opens nothing in this stub, unlike the plug-in, which shows Game Center's leaderboard view
    /// for the scope.
    /// </summary>
    public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { }
    public static void showAchievements() { }
}
