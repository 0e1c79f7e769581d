/*
 * Resolves a played unit card: when the cursor is over a tile that is clear and spawnable, the
 * selected card's prefab is spawned there after its mana cost is taken from both the RedBuilding's
 * health and the player's mana.
 */
using UnityEngine;

public class UnitCardEffect : CardEffectParent
{
    
    public override void OnPlay()
    {
        Debug.Log("We are playing the UnitCardEffect");

        Collider2D colliderTile = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Tiles"));

        if (colliderTile != null)
		{
            Tile colliderTileComponent = colliderTile.GetComponent<Tile>();
            // Both conditions must hold; an occupied or non-spawnable tile, or no tile at all,
            // leaves everything unchanged.
            if (colliderTileComponent.IsClear() && colliderTileComponent.isSpawnable)
			{
                PlayerCardUsageSystem _playerCardSystem = FindObjectOfType<PlayerCardUsageSystem>().GetComponent<PlayerCardUsageSystem>();
                CardObject currentCardObject = _playerCardSystem.selectedCard.GetComponent<CardDisplay>().card;
                DraggableCard currentDraggableCard = _playerCardSystem.selectedCard.GetComponent<DraggableCard>();
                GameManager gmanager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

                SpawnUnit(colliderTileComponent, currentCardObject, currentDraggableCard, gmanager);
            }
        }
    }

    public void SpawnUnit(Tile colliderTile, CardObject currentCardObject, DraggableCard currentDraggableCard, GameManager gm)
	{
        Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
        Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
		damageIcon.Setup(currentCardObject.manaCost);
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);

		// E.g. a 4-cost card drops building health 20 to 16 and player mana 6 to 2.
		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
        gm.UpdatePlayerManaPanel();

        Vector2 vect = colliderTile.transform.position;

        // The prefab comes from the card itself and is parented under the object named RedPlayer.
        GameObject unitToSpawn = Instantiate(currentCardObject.unitPrefab, vect, Quaternion.identity);
        unitToSpawn.transform.parent = GameObject.Find("RedPlayer").transform;

        // Registering in redUnitsList ties the new unit into the GameManager's list of red units.
        gm.redUnitsList.Add(unitToSpawn.GetComponent<Unit>());

        // The prefab must carry a Unit component; without one, the reads of newUnit below throw.
        Unit newUnit = unitToSpawn.GetComponent<Unit>();

        // If the new unit does not have rush
        // Then mark it as true for hasAttacked and hasMoved so that it does nothing until next turn
        if (!newUnit.hasRush)
        {
            newUnit.hasAttacked = true;
            newUnit.hasMoved = true;
        }

        UnitsPanel.UpdateThisUnitsPanel(newUnit);

        Debug.Log("Created a Unit");
        currentDraggableCard.cardWasUsed = true;
        gm.drawButton.interactable = false;
	}

}
