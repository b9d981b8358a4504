using UnityEngine;
using OnlineServices;

/// <summary>
/// Adds a run's distance to the saved XP, posts the XP to the online leaderboard and saves the rank
/// it answers as Ranking.
/// </summary>
public class Leaderboard : MonoBehaviour {

    public static Leaderboard Instance;

    public int AddToXp;

    // Use this for initialization
    void Start () {
        Instance = this;
    }

    public void LeaderBoardPost()
    {
        PlayerPrefs.SetInt("XP", PlayerPrefs.GetInt("XP") + AddToXp);
        PlayerPrefs.SetInt("Ranking", LeaderboardService.PostScore(PlayerPrefs.GetInt("XP")));
    }
}
