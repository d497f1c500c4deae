using UnityEngine;

/// <summary>
/// Keeps the score of a run and ends the run when the hero dies.
/// </summary>
public class MainGameManagerRunning : MonoBehaviour
{
    public static MainGameManagerRunning instance;

    [Header("Run")]
    public float score;
    public int kills;
    public bool isGameOver;

    void Awake()
    {
        instance = this;
    }

    public void ReportDamage(float damage, bool isKill)
    {
        score += damage;
        if (isKill)
        {
            kills++;
        }
    }

    /// <summary>
    /// Stops scaled time, so the game pauses while messages still fade.
    /// </summary>
    public void GameOver()
    {
        isGameOver = true;
        Time.timeScale = 0;
    }
}
