/*
 * Presses named buttons with the press command and checks the active scene, which panels are open,
 * Time.timeScale, and the PlayerPrefs keys that lock and unlock levels. A level key set to 1 makes
 * that level's button interactable, and a key ending in Won records an earlier win. Pressing a
 * button that is not interactable writes a message to the captured output instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The level map, the scenes around it and the in-match panels.
/// </summary>
public class LevelMapTests : SceneTest
{
    [Fact]
    public void LevelButtonsOpenWithTheirSavedFlagAndLoadTheirLevel()
    {
        Load("LevelMap");
        Run("press Level2");
        // Level2 starts locked, so the press only writes the message and the scene stays the same.
        Assert.Contains("Level2 is not interactable", output.ToString());
        Assert.True(GameObject.Find("Level1").GetComponent<UnityEngine.UI.Button>().interactable);

        PlayerPrefs.SetInt("Level2", 1);
        Run("wait 0.1", "press Level2");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResetPanelOpensClosesAndRelocksEveryLevelButLevel1()
    {
        Load("LevelMap");
        PlayerPrefs.SetInt("Level3", 1);
        PlayerPrefs.SetInt("Level2Won", 1);
        Run("press ResetProgress");
        Assert.True(Open("ResetPanel"));
        Run("press CancelReset");
        Assert.False(Open("ResetPanel"));

        // Confirming clears both the unlock flags and the Won flags, but leaves Level1 at 1.
        Run("press ResetProgress", "press ConfirmReset");
        Assert.False(Open("ResetPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level3"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level2Won"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));

        Run("press Quit");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void TutorialLevelAndWinSceneLeadBackToTheMap()
    {
        Load("Tutorial");
        // Play on the tutorial leads to the map, where Level2 is still locked, so pressing it
        // leaves the map open.
        Run("press Play", "press Level2");
        Assert.Equal("LevelMap", SceneManager.GetActiveScene().name);
        Run("press Level1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);

        // Leaving through BackToMap and LeaveLevel returns to the map with timeScale back at 1,
        // after the panel had paused it.
        Run("press BackToMap", "press LeaveLevel", "wait 0.1");
        Assert.Equal("LevelMap", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);

        EngineLoop.LoadScene("WinScene");
        Run("press BackToMap");
        Assert.Equal("LevelMap", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void InMatchPanelsPauseAndRestartReloadsTheLevel()
    {
        Load("Level1");
        Run("press Tutorial");
        Assert.True(Open("TutorialPanel"));
        Assert.Equal(0, Time.timeScale);
        Run("press CloseTutorial");
        Assert.False(Open("TutorialPanel"));
        Assert.Equal(1, Time.timeScale);

        Run("press BackToMap");
        Assert.True(Open("BackToMapPanel"));
        Assert.Equal(0, Time.timeScale);
        Run("press StayInLevel");
        Assert.False(Open("BackToMapPanel"));
        Assert.Equal(1, Time.timeScale);

        GameManager first = Gm;
        Gm.playerMana = 3;
        Run("press Restart", "wait 0.1");
        // Restart brings a new GameManager, so mana is back to 10 and not the 3 set above.
        Assert.NotSame(first, Gm);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(10, Gm.playerMana);

        // With blue health at 0, the victory panel opens, and its WinScene button loads WinScene.
        Gm.blueBuilding.health = 0;
        Run("wait 0.1", "press WinScene");
        Assert.Equal("WinScene", SceneManager.GetActiveScene().name);
    }
}
