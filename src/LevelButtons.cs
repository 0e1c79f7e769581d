/*
 * Enables a level-select button only while the PlayerPrefs key named by levelName holds 1, and
 * loads the scene of that name when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButtons : MonoBehaviour
{
    public Button levelButton;
    [Tooltip("Use 'Level1' example for setting the string (Level1, Level2, Level3)")]
    public string levelName;

    void Start()
    {
        // Level1 is unlocked on every start, so the first level stays selectable on a fresh
        // install or after a reset.
        PlayerPrefs.SetInt("Level1", 1);
        if (PlayerPrefs.HasKey(levelName))
        {
            if(PlayerPrefs.GetInt(levelName) == 1)
            {
                levelButton.interactable = true;
            }
            else
            {
                levelButton.interactable = false;
            }
        }
        else
        {
            levelButton.interactable = false;
        }
    }

    void Update()
    {
        // Rechecked every frame, so buttons react at once when ResetProgress changes keys while
        // the map is open. A missing key disables the button just as 0 does.
        if (PlayerPrefs.HasKey(levelName))
        {
            if (PlayerPrefs.GetInt(levelName) == 1)
            {
                levelButton.interactable = true;
            }
            else
            {
                levelButton.interactable = false;
            }
        }
        else
        {
            levelButton.interactable = false;
        }
    }

    public void LoadLevel()
    {
        // levelName doubles as the scene name and must match a scene in the build.
        SceneManager.LoadScene(levelName);
    }
}
