/*
 * Controls the level map: restores normal time, opens and closes a reset-confirmation panel, wipes
 * unlock progress in PlayerPrefs, and returns to the map or quits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    [Header("For Buttons")]
    public List<LevelButtons> levelButtons = new List<LevelButtons>();
    public List<string> levelsWonStrings = new List<string>();
    public GameObject resetPanel;

    void Start()
    {
        Time.timeScale = 1;
    }

    void Update()
    {
        
    }

    public void OpenResetPanel()
    {
        resetPanel.SetActive(true);
    }

    public void CloseResetPanel()
    {
        resetPanel.SetActive(false);
    }

    /// <summary>
    /// Zeroes every listed level and won key, then sets Level1 back to 1 so one level stays
    /// playable. LevelButtons' Update picks up the change.
    /// </summary>
    public void ResetProgress()
    {
        resetPanel.SetActive(false);
        foreach(LevelButtons levelButton in levelButtons)
        {
            PlayerPrefs.SetInt(levelButton.levelName, 0);
        }
        foreach(string levelWonString in levelsWonStrings)
        {
            PlayerPrefs.SetInt(levelWonString, 0);
        }
        PlayerPrefs.SetInt("Level1", 1);
    }

    public void BackToLevelMap()
    {
        SceneManager.LoadScene("LevelMap");
    }

    public void QuitGame()
    {
        // Application.Quit does nothing inside the editor.
        Application.Quit();
    }
}
