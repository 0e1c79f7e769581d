/*
 * Resolves a played spell card by what lies under the mouse: a unit on the Obstacle layer, a clear
 * tile, or a collider on the Spells layer. Each check runs in turn, reads the selected card from
 * PlayerCardUsageSystem, and dispatches on the card's exact name to one effect method. Every
 * effect charges the card's mana cost twice, from the RedBuilding's health and from the player's
 * mana, updates the panels, applies its change, and sets cardWasUsed on the dragged card. The If
 * spell charges and acts only when its target's attack exceeds 4.
 */
using UnityEngine;

public class SpellCardEffect : CardEffectParent
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public override void OnPlay()
    {
        Debug.Log("We are playing the SpellCardEffect");

        // The screen point is converted to world space so the overlap test matches what is under
        // the cursor; only the Obstacle layer is tested here.
        Collider2D unitOrObstacleCollider2D = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Obstacle"));

        // A hit whose tag contains Red but not Building is a red unit and accepts only the two
        // assignment spells; Blue works the same and also accepts Polymorphism and If. Buildings
        // match neither branch.
        if (unitOrObstacleCollider2D != null)
		{
            // Target Red Unit Entity And Deduct Mana
            if (unitOrObstacleCollider2D.tag.Contains("Red") && !unitOrObstacleCollider2D.tag.Contains("Building"))
            {
                // The selected card is looked up on each hit, so the card and its DraggableCard
                // come from whatever is selected when OnPlay runs.
                PlayerCardUsageSystem _playerCardSystem = FindObjectOfType<PlayerCardUsageSystem>().GetComponent<PlayerCardUsageSystem>();
                CardObject currentCardObject = _playerCardSystem.selectedCard.GetComponent<CardDisplay>().card;
                DraggableCard currentDraggableCard = _playerCardSystem.selectedCard.GetComponent<DraggableCard>();
                GameManager gmanager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

                Unit rUnit = unitOrObstacleCollider2D.GetComponent<Unit>();

                // Names are compared exactly and case-sensitively; a name matching none of the
                // branches does nothing and charges nothing.
                if (currentCardObject.cardName.Equals("Health Assignment"))
                {
                    HealthAssignment(rUnit, currentDraggableCard, gmanager, currentCardObject);
                }

                else if (currentCardObject.cardName.Equals("Attack Assignment"))
                {
                    AttackAssignment(rUnit, currentDraggableCard, gmanager, currentCardObject);
                }
            }

            // Target Blue Unit Entity And Deduct Mana
            else if (unitOrObstacleCollider2D.tag.Contains("Blue") && !unitOrObstacleCollider2D.tag.Contains("Building"))
            {
                PlayerCardUsageSystem _playerCardSystem = FindObjectOfType<PlayerCardUsageSystem>().GetComponent<PlayerCardUsageSystem>();
                CardObject currentCardObject = _playerCardSystem.selectedCard.GetComponent<CardDisplay>().card;
                DraggableCard currentDraggableCard = _playerCardSystem.selectedCard.GetComponent<DraggableCard>();
                GameManager gmanager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

                Unit bUnit = unitOrObstacleCollider2D.GetComponent<Unit>();


                if (currentCardObject.cardName.Equals("Health Assignment"))
                {
                    HealthAssignment(bUnit, currentDraggableCard, gmanager, currentCardObject);
                }

                else if (currentCardObject.cardName.Equals("Attack Assignment"))
                {
                    AttackAssignment(bUnit, currentDraggableCard, gmanager, currentCardObject);
                }

                else if (currentCardObject.cardName.Equals("Polymorphism"))
                {
                    Polymorphism(bUnit, currentDraggableCard, gmanager, currentCardObject);
                }

                else if (currentCardObject.cardName.Equals("If"))
                {
                    If(bUnit, currentDraggableCard, gmanager, currentCardObject);
                }
            }
        }

        
        // This tile check is independent of the unit check above, so both can run in one call if a
        // unit and a clear tile both sit under the cursor.
        Collider2D tileCollider2D = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Tiles"));

        if (tileCollider2D != null)
		{
            Tile colliderTile = tileCollider2D.GetComponent<Tile>();
            // Only clear tiles accept Spartan Class; unlike unit cards, no spawnable flag is
            // checked.
            if (colliderTile.IsClear())
			{
                PlayerCardUsageSystem _playerCardSystem = FindObjectOfType<PlayerCardUsageSystem>().GetComponent<PlayerCardUsageSystem>();
                CardObject currentCardObject = _playerCardSystem.selectedCard.GetComponent<CardDisplay>().card;
                DraggableCard currentDraggableCard = _playerCardSystem.selectedCard.GetComponent<DraggableCard>();
                GameManager gmanager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

                // Spartan Class is the only card handled on tiles here; other names on a clear
                // tile do nothing.
                if (currentCardObject.cardName.Equals("Spartan Class"))
                {
                    // Script For Spartan Class To Be Spawned
                    SpartanClass(colliderTile.transform.position, currentDraggableCard, gmanager, currentCardObject);
                }

            }
        }


        // Third independent check: any collider on the Spells layer lets Garbage Collector
        // resolve, without needing a unit or tile target.
        Collider2D spellCollider2D = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Spells"));

        if (spellCollider2D != null)
		{
            PlayerCardUsageSystem _playerCardSystem = FindObjectOfType<PlayerCardUsageSystem>().GetComponent<PlayerCardUsageSystem>();
            CardObject currentCardObject = _playerCardSystem.selectedCard.GetComponent<CardDisplay>().card;
            DraggableCard currentDraggableCard = _playerCardSystem.selectedCard.GetComponent<DraggableCard>();
            GameManager gmanager = FindObjectOfType<GameManager>().GetComponent<GameManager>();

            if (currentCardObject.cardName.Equals("Garbage Collector"))
			{
                GarbageCollector(currentDraggableCard, gmanager, currentCardObject);
            }

            

        }



    }

    // Health Effect
    public void HealthAssignment(Unit unit, DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
        // The red building is found by tag, as a Unit for its health and as a Building for its
        // health display.
        Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
        Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		// The damage icon shows the cost at the building; e.g. a cost of 3 turns building health
		// 20 into 17 and player mana 5 into 2.
		DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
		damageIcon.Setup(currentCardObject.manaCost);
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);
	
		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
        gm.UpdatePlayerManaPanel();

		// Flat +3 health with no cap; e.g. a unit at 4 health goes to 7.
		unit.health += 3;
		AudioManager.instance.PlaySFX(AudioManager.instance.buffHealthSound);
		Instantiate(ParticleManager.instance.healBuffParticle, unit.transform.position, Quaternion.identity);
		UnitsPanel.UpdateThisUnitsPanel(unit);

		Debug.Log("Health Assignment");
		currentDraggableCard.cardWasUsed = true;
        gm.drawButton.interactable = false;
	}

    // Attack Effect
    public void AttackAssignment(Unit unit, DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
        
        Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
        Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
		damageIcon.Setup(currentCardObject.manaCost);
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);

		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
        gm.UpdatePlayerManaPanel();

		// Flat +2 attack; e.g. 3 attack becomes 5, which then passes the If spell's greater-than-4
		// test.
		unit.attackDamage += 2;
		AudioManager.instance.PlaySFX(AudioManager.instance.buffAttackSound);
		Instantiate(ParticleManager.instance.attackBuffParticle, unit.transform.position, Quaternion.identity);
		UnitsPanel.UpdateThisUnitsPanel(unit);
		
		Debug.Log("Attack Assignment");
		currentDraggableCard.cardWasUsed = true;
        gm.drawButton.interactable = false;
	}


	// Polymorphism (any unit) into a Piggy
	public void Polymorphism(Unit unit, DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
		Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
		Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
		damageIcon.Setup(currentCardObject.manaCost);
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);

		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
		gm.UpdatePlayerManaPanel();
		AudioManager.instance.PlaySFX(AudioManager.instance.polymorphismSound);
		Instantiate(ParticleManager.instance.polymorphismParticle, unit.transform.position, Quaternion.identity);
		// Stats become 1 attack and 1 health whatever they were before, and unitEffect is set to
		// empty.
		unit.attackDamage = 1;
		unit.health = 1;
		unit.unitEffect = "";
		// The sprite is replaced on the unit's second child (index 1), which must exist with a
		// SpriteRenderer; unitCard becomes the piggy card so later reads see the new card.
		unit.gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = gm.polymorphismSprite;
		unit.unitCard = GameManager.instance.piggyCard;

		UnitsPanel.UpdateThisUnitsPanel(unit);

		Debug.Log("Polymorphism");
		currentDraggableCard.cardWasUsed = true;
	}

	// If Spell (any unit with AttackDamage > 4)
	public void If(Unit unit, DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
		// Strictly greater: attack 5 qualifies, attack 4 does not, and in that case no cost is
		// paid and cardWasUsed stays false.
		if(unit.attackDamage > 4)
		{
			Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
			Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

			DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
			damageIcon.Setup(currentCardObject.manaCost);
			redBuilding.health = redBuilding.health - currentCardObject.manaCost;
			redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
			UnitsPanel.UpdateThisUnitsPanel(redBuilding);

			gm.playerMana = gm.playerMana - currentCardObject.manaCost;
			gm.UpdatePlayerManaPanel();
			AudioManager.instance.PlaySFX(AudioManager.instance.ifSpellSound);
			Instantiate(ParticleManager.instance.ifParticle, unit.transform.position, Quaternion.identity);
			// The unit is killed through its animator's Death trigger rather than by changing
			// health; isDead is set by DeathState once the animator enters a state carrying it.
			unit.animatorUnit.SetTrigger("Death");

			Debug.Log("If Spell");
			currentDraggableCard.cardWasUsed = true;
		}
	}

	// Spawn Spartan Class
	public void SpartanClass(Vector3 colliderPosition, DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
		Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
		Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
		damageIcon.Setup(currentCardObject.manaCost);
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);
	
		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
		gm.UpdatePlayerManaPanel();

		// z is forced to 0 so the spawn sits on the 2D plane whatever the tile's depth.
		Vector3 vect = new Vector3(colliderPosition.x, colliderPosition.y, 0);

		// Spawned from the GameManager's fixed prefab, not the card's unitPrefab, and parented
		// under the object named RedPlayer.
		GameObject unitToSpawn = Instantiate(gm.prefabSpartanClass, vect, Quaternion.identity);
		unitToSpawn.transform.parent = GameObject.Find("RedPlayer").transform;
		UnitsPanel.UpdateThisUnitsPanel(unitToSpawn.GetComponent<Unit>());

		currentDraggableCard.cardWasUsed = true;
		gm.drawButton.interactable = false;
	}


	// Garbage Collector heals the building
	public void GarbageCollector(DraggableCard currentDraggableCard, GameManager gm, CardObject currentCardObject)
	{
		Unit redBuilding = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Unit>();
		Building redBuildingComp = GameObject.FindGameObjectWithTag("RedBuilding").GetComponent<Building>();

		// The cost comes off first with no damage icon, then the heal is added, then health is
		// capped at lifePoints.
		redBuilding.health = redBuilding.health - currentCardObject.manaCost;
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);

		gm.playerMana = gm.playerMana - currentCardObject.manaCost;
		gm.UpdatePlayerManaPanel();
		AudioManager.instance.PlaySFX(AudioManager.instance.garbageCollectorSound);
		Instantiate(ParticleManager.instance.garbageCollectorParticle, gm.redBuilding.transform.position, Quaternion.identity);
		// The heal goes through gm.redBuilding, while the cap below checks the Unit found by tag;
		// e.g. with lifePoints 20, a result of 22 is set back to 20.
		gm.redBuilding.health += 4;

		if (redBuilding.health > GameManager.instance.lifePoints)
		{
			redBuilding.health = GameManager.instance.lifePoints;
		}
		// The display is refreshed again so it shows the healed, capped value rather than the
		// post-cost one.
		redBuildingComp.UpdateBuildingHealthOnChange(redBuilding);
		UnitsPanel.UpdateThisUnitsPanel(redBuilding);

		Debug.Log("GarbageCollector");
		currentDraggableCard.cardWasUsed = true;

	}
}
