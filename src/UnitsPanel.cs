/*
 * Static helpers that copy a unit's health and attack numbers into its two text labels, either for
 * every unit in the scene or for one.
 */
using UnityEngine;

public class UnitsPanel : MonoBehaviour
{
    //Updating ALL
    public static void UpdateUnitStatsPanel()
    {
        // Scans the whole scene each call, so cost grows with unit count.
        Unit[] unitArray = FindObjectsOfType<Unit>();

        for (int i = 0; i < unitArray.Length; i++)
        {
            unitArray[i].healthText.text = unitArray[i].health.ToString();
            unitArray[i].attackText.text = unitArray[i].attackDamage.ToString();
        }
    }

    //Update ENEMY
    public static void UpdateEnemyUnitsPanel(Unit enemy)
    {
        enemy.healthText.text = enemy.health.ToString();
        enemy.attackText.text = enemy.attackDamage.ToString();
    }

    public static void UpdateThisUnitsPanel(Unit thisUnit)
    {
        thisUnit.healthText.text = thisUnit.health.ToString();
        thisUnit.attackText.text = thisUnit.attackDamage.ToString();
    }
}
