using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of the battle: shows the win or the lose panel and stops game time. MenuCatScene sets
/// time running again.
/// </summary>
public class GameMenu : MonoBehaviour {

    public static GameMenu Instance;
    public GameObject winPanel, losePanel;
    public Text scoreText;
    public int score;

	void Awake () {
        Instance = this;
        winPanel.SetActive(false);
        losePanel.SetActive(false);
	}

    public void OnEnd(bool win)
    {
        winPanel.SetActive(win);
        losePanel.SetActive(!win);
        Time.timeScale = 0;
    }

    public void OnEnd(int score_, int count)
    {
        score = score_;
        scoreText.text = score.ToString();
        OnEnd(true);
    }
}
