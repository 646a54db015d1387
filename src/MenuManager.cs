/*
 * Drives the UI and scene flow: it loads levels by build index, pauses by zeroing the time scale,
 * and shows the win or end panel with the last score that GameplayManager passed to SetScore. The
 * object is kept across scene loads, so its panels must be reset when a scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class MenuManager : MonoBehaviour
{

    bool isPaused = false;
    public GameObject winPanel;
    public GameObject endPanel;
    public GameObject gamePanel;
    public TMP_Text shelidHP;
    public TMP_Text scoreText;
    private float score_value;
    public TMP_Text winscoreText;
    public TMP_Text endscoreText;


    private void Start()
    {
        DontDestroyOnLoad(this);
    }
    private void Update()
    {
        endscoreText.text = score_value.ToString();
    }

    public void StartSpaceGame()
    {
        SceneManager.LoadScene(2);
    }
    public void StartSkyGame()
    {
        SceneManager.LoadScene(3);
    }
    public void StartMarsGame()
    {
        SceneManager.LoadScene(4);
    }
    public void Pause()
    {
        // A zero time scale makes Time.deltaTime zero, which freezes movement, spawning and the
        // countdown.
        Time.timeScale = 0;
        isPaused = true;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        isPaused = false;
    }

    public void SetWinMenu()
    {
        winPanel.SetActive(true);
        gamePanel.SetActive(false);
        winscoreText.text = score_value.ToString();
    }
    public void SetEndMenu()
    {
        endPanel.SetActive(true);
        gamePanel.SetActive(false);
        endscoreText.text = score_value.ToString();
    }
    public void LoadNextScene()
    {
        // Wraps past the last level back to the first one: from index 4, 5 % 5 gives 0, which is
        // raised to 2.
        var next_scene_index = SceneManager.GetActiveScene().buildIndex + 1;
        next_scene_index %= 5;
        next_scene_index = next_scene_index <= 1 ? 2 : next_scene_index;
        SceneManager.LoadScene(next_scene_index);
        winPanel.SetActive(false);
        gamePanel.SetActive(true);
    }
    public void Back()
    {
        SceneManager.LoadScene(1);
        // Time scale is global and outlives the scene load, so it is reset here.
        ResumeGame();
    }
    public void Replay()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        ResumeGame();
        endPanel.SetActive(false);
        gamePanel.SetActive(true);
    }

    public void SetHpText(float health) => shelidHP.text = health.ToString();

    public void SetScore(float score)
    {
        scoreText.text = score.ToString();
        score_value = score;
    }
    
}
