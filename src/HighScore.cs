using UnityEngine;
using UniRx;

/// <summary>
/// The best score, kept in PlayerPrefs between runs.
/// </summary>
public class HighScore : MonoBehaviour
{
    [HideInInspector]
    public ReactiveProperty<int> currentHighscore = new ReactiveProperty<int>();

    void Awake()
    {
        currentHighscore.Value = PlayerPrefs.GetInt("HighScore");
    }

    /// <summary>
    /// Only a higher score is kept.
    /// </summary>
    public void SetHighScore(int score)
    {
        if (score > currentHighscore.Value)
        {
            currentHighscore.Value = score;
            PlayerPrefs.SetInt("HighScore", score);
        }
    }
}
