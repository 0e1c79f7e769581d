/*
 * The enemy's unit cards. OnPlay asks UnitAI to rebuild its list of spawnable tiles and picks one
 * at random. SpawnAIUnit then pays the cost from the blue building and from aiMana, creates the
 * unit and registers it in three unit lists.
 */
using UnityEngine;

public class AIUnitCardEffect : AICardEffectParent
{
    private void Start()
    {
        
    }

    public override void OnPlay()
    {
        Debug.Log("We are playing the AIUnitCardEffect");

        AICardSystemScript aiCardSystem = FindObjectOfType<GameManager>().GetComponent<AICardSystemScript>();
        AICardUsageSystem aicus = FindObjectOfType<AICardUsageSystem>().GetComponent<AICardUsageSystem>();

        CardObject cardObject = aicus.aiSelectedCard.GetComponent<CardDisplay>().card;
        AIUseableCard aiUseableCard = aicus.aiSelectedCard.GetComponent<AIUseableCard>();

        GameManager gameManager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

        //Checks tiles and builds a list.
        UnitAI.instance.AICheckTilesAndHighlight();

        //Gets a random tile from the spawnable tiles.
        int randomTileFromSpawnableTiles = Random.Range(0, UnitAI.instance.highlightedSpawnableTiles.Count);

        // With no free tile, nothing spawns and useableCardUsed stays false, so the card remains
        // in hand.
        if (UnitAI.instance.highlightedSpawnableTiles.Count > 0)
        {
            Tile tileToSpawnOn = UnitAI.instance.highlightedSpawnableTiles[randomTileFromSpawnableTiles];
            SpawnAIUnit(tileToSpawnOn, cardObject, aiUseableCard, gameManager);
            Tile.ResetTilesWhereToSpawn();
        }
    }

    public void SpawnAIUnit(Tile randomTile, CardObject currentCardObject, AIUseableCard currentUseableCard, GameManager gm)
    {
        Unit blueBuilding = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Unit>();
        Building blueBuildingComp = GameObject.FindGameObjectWithTag("BlueBuilding").GetComponent<Building>();

        DamageIcon damageIcon = Instantiate(GameManager.instance.blueBuilding.damageIcon,
            GameManager.instance.blueBuilding.transform.position, Quaternion.identity);
        damageIcon.Setup(currentCardObject.manaCost);
        blueBuilding.health -= currentCardObject.manaCost;
        blueBuildingComp.UpdateBuildingHealthOnChange(blueBuilding);
        UnitsPanel.UpdateThisUnitsPanel(blueBuilding);
        gm.aiMana -= currentCardObject.manaCost;
        gm.UpdateAIManaPanel();

        // Converting to Vector2 drops the tile's z, so the unit spawns at z = 0.
        Vector2 worldPoint = randomTile.transform.position;

        GameObject unitSpawned = Instantiate(currentCardObject.unitPrefab, worldPoint, Quaternion.identity);
        unitSpawned.transform.parent = GameObject.Find("BluePlayer").transform;

        // The unit is added to the GameManager, UnitAI and AICardSystemScript lists. The last of
        // these is the pool that spell buffs pick their targets from.
        gm.blueUnitsList.Add(unitSpawned.GetComponent<Unit>());
        UnitAI.instance.blueUnits.Add(unitSpawned.GetComponent<Unit>());
        AICardSystemScript.instance.blueUnits.Add(unitSpawned.GetComponent<Unit>());

        Unit unitSpawnedStats = unitSpawned.GetComponent<Unit>();

        // A unit without rush is marked as having moved and attacked, so it cannot act on the turn
        // it is spawned.
        if (!unitSpawnedStats.hasRush)
        {
            unitSpawnedStats.hasAttacked = true;
            unitSpawnedStats.hasMoved = true;
        }

        UnitsPanel.UpdateThisUnitsPanel(unitSpawnedStats);

        Debug.Log("Created a Unit");
        currentUseableCard.useableCardUsed = true;
    }
}
