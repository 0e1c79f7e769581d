/*
 * Shows a building's health in a UI text label when the GameManager's mode is GuardBuilding, and
 * hides the red and blue building panels in any other mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Building : MonoBehaviour
{
    public Text buildingHealth;
    public bool isBuilding;
    public GameObject RedBuildingPanel;
    public GameObject BlueBuildingPanel;
    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        CheckForGameModeAndUpdateBuildingHpHUD();
    }

    /// <summary>
    /// Reads health from the Unit on this same object, so it does nothing unless isBuilding is set.
    /// </summary>
    public void UpdateBuildingHealth() 
    {
        if (isBuilding)
        {
            var unit = GetComponent<Unit>();
            buildingHealth.text = unit.health.ToString();
        }
    }

    /// <summary>
    /// Takes the unit from the caller, so it updates the label whether or not isBuilding is set.
    /// </summary>
    public void UpdateBuildingHealthOnChange(Unit unit) 
    {
        buildingHealth.text = unit.health.ToString();
    }

    public void ResetBuildingHealth() 
    {
        buildingHealth.text = "0";
    }

    public void CheckForGameModeAndUpdateBuildingHpHUD()
    {
        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
        if (gm.gameMode == (int) GameManager.GameMode.GuardBuilding)
        {
            UpdateBuildingHealth();
        }
        else 
        {
            RedBuildingPanel.SetActive(false);
            BlueBuildingPanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
