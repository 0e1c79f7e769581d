/*
 * Holds the special abilities of red units, reached through a static instance set in Awake.
 * ChooseEffect picks one by the unit's unitEffect string and passes it the unit, its position or
 * GameManager's mapMaxY. The effects find units and tiles with point physics queries on the
 * Obstacle and Tiles layers in one-unit grid steps, then move units, spawn prefabs or change
 * GameManager state. Soldier1Effect only opens a targeting mode, and BuffAttackEffect clears the
 * same two GameManager fields it set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitEffects : MonoBehaviour
{
    /// <summary>
    /// If several exist, the last one to run Awake is kept.
    /// </summary>
    public static UnitEffects instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Adds a flat 2 attack (3 becomes 5), refreshes the unit's labels, then closes the targeting
    /// mode that Soldier1Effect opened.
    /// </summary>
    public void BuffAttackEffect(Unit targetedUnit)
    {
        targetedUnit.attackDamage += 2;
        UnitsPanel.UpdateThisUnitsPanel(targetedUnit);

        GameManager.instance.isUnitTargeting = false;
        GameManager.instance.unitCurrentlyUsingEffect = null;
    }

    /// <summary>
    /// Matched with Contains, so any tag merely including these words counts as a unit.
    /// </summary>
    string blueUnit = "Blue"; //Tag
    string redUnit = "Red";   //Tag

    /// <summary>
    /// Buffs nothing itself: it highlights player units as targets, records the acting unit, turns
    /// targeting on and disables the player's cards.
    /// </summary>
    public void Soldier1Effect(Unit unit)
    {
        GameManager.instance.CheckTilesAndHighlightForSpellCardTargetPlayerUnits();
        GameManager.instance.unitCurrentlyUsingEffect = unit;
        GameManager.instance.isUnitTargeting = true;
        GameManager.instance.TurnOffPlayerCards();
    }

    /// <summary>
    /// Pulls the first Red or Blue tagged unit found above the caster in its column onto the cell
    /// directly above the caster. Rows are scanned upward from y + 1 to mapMaxY, and other Obstacle
    /// colliders are passed over rather than ending the scan. Example: caster at (2, 0), mapMaxY 4,
    /// unit at (2, 3): the unit moves to (2, 1) if that tile is clear.
    /// </summary>
    public void Soldier2Effect(Vector2 transformPosition, float mapMaxY, string redOrBlue)
    {
        Debug.Log(instance.name);
        Debug.Log("Soldier 2 Effect");

        for (float row = (transformPosition.y) + 1; row <= mapMaxY; row++)
        {
            Vector2 currentPos = new Vector2(transformPosition.x, row);
            Collider2D checkPos = Physics2D.OverlapPoint(currentPos, 
            LayerMask.GetMask("Obstacle"));

            if (checkPos != null)
            {
                if (checkPos.tag.Contains(redUnit) || checkPos.tag.Contains(blueUnit))
                {
                    // The destination is always the cell above the caster, so if that tile is not
                    // clear the loop keeps scanning higher rows.
                    Collider2D checkForTheTile = Physics2D.OverlapPoint(new Vector2
                    (transformPosition.x, transformPosition.y + 1), LayerMask.GetMask("Tiles"));

                    if (checkForTheTile != null)
                    {
                        Tile tile = checkForTheTile.GetComponent<Tile>();

                        if (tile.IsClear())
                        {
                            AudioManager.instance.PlaySFX(AudioManager.instance.
                            artemisPullSound);

                            Instantiate(ParticleManager.instance.pullParticle, 
                            currentPos, Quaternion.identity);
                            Instantiate(ParticleManager.instance.
                            pullParticle, tile.transform.position, Quaternion.identity);
                            
                            checkPos.gameObject.transform.position = new Vector2(transformPosition.x, 
                            transformPosition.y + 1);

                            Debug.Log(checkPos.gameObject.transform.position);

                            // Stops after the first successful pull.
                            return;
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Coroutine that sweeps the caster's column upward one row every 0.2 seconds, playing a
    /// particle at each cell and firing the Death animation on any Red or Blue tagged obstacle
    /// there. Example: caster y 1 and mapMaxY 4 reach rows 2, 3 and 4 at 0.2, 0.4 and 0.6 seconds.
    /// It does nothing unless run with StartCoroutine.
    /// </summary>
    public IEnumerator Soldier3Effect(Vector2 transformPosition, float mapMaxY)
    {
        AudioManager.instance.PlaySFX(AudioManager.instance.onDeathDestroyAllSound);

        for (float row = transformPosition.y + 1; row <= mapMaxY; row++)
        {
            Vector2 currentPos = new Vector2(transformPosition.x, row);
            yield return new WaitForSeconds(.2f);

            Instantiate(ParticleManager.instance.onDestroyMinionParticle, 
            currentPos, Quaternion.identity);
            Collider2D checkPos = Physics2D.OverlapPoint(currentPos, 
            LayerMask.GetMask("Obstacle"));

            Unit unitMethods;

            if (checkPos != null)
            {
                unitMethods = checkPos.GetComponent<Unit>();

                if (checkPos.tag.Contains("Red") || checkPos.tag.Contains("Blue"))
                {
                    // Only fires the animator trigger; health and unit lists are not changed here.
                    unitMethods.animatorUnit.SetTrigger("Death");
                }
            }
        }
    }

    /// <summary>
    /// Spawns the prefab on the tile directly below the position if that tile is clear, then
    /// registers it as a red unit under RedPlayer.
    /// </summary>
    public void Soldier4Effect(Vector2 transformPosition, GameObject prefabOfUnitToSpawn)
    {
        Debug.Log("Soldier4Effect");

        Collider2D checkForTheTile = Physics2D.OverlapPoint(new Vector2
        (transformPosition.x, transformPosition.y - 1), LayerMask.GetMask
        ("Tiles"));

        if (checkForTheTile != null)
        {
            Debug.Log("Collider is not null");

            Tile tile = checkForTheTile.GetComponent<Tile>();

            if (tile.IsClear())
            {
                Debug.Log("Tile is clear");

                GameObject unitObj = Instantiate(prefabOfUnitToSpawn, 
                new Vector3(tile.transform.position.x, tile.
                transform.position.y, 0), Quaternion.identity);

                Instantiate(ParticleManager.instance.
                philosopherDeathSpawnParticle, unitObj.transform.position
                , Quaternion.identity);

                Unit unit = unitObj.GetComponent<Unit>();

                // With hasMoved set, the walkable-tile helpers return early for this unit.
                unit.hasMoved = true;
                unit.hasAttacked = true;
                UnitsPanel.UpdateThisUnitsPanel(unit);

                GameManager.instance.redUnitsList.Add(unit);

                // GameObject.Find needs an active object named RedPlayer, or this line throws.
                unitObj.transform.parent = GameObject.Find("RedPlayer").
                transform;
            }
        }
    }

    /// <summary>
    /// Alternates on movedTimes: at 0 the unit is refreshed to move and attack again, the counter
    /// becomes 1 and the unit is reselected; on the next call the counter returns to 0 and the unit
    /// is marked spent.
    /// </summary>
    public void Soldier5Effect(Unit unit)
    {
        if (unit.movedTimes < 1)
        {
            unit.hasMoved = false;
            unit.hasAttacked = false;
            GameManager.instance.selectedUnit = null;
            unit.movedTimes++;
            unit.SelectUnitManually();
            unit.SelectUnitManually();
        }
        else
        {
            unit.movedTimes = 0;
            unit.hasMoved = true;
            unit.hasAttacked = true;
        }
    }

    /// <summary>
    /// Spawns only when availableToSpawnThisTurn is true, the unit's turnToSpawnUnit equals
    /// currentTurn, and the tile above is clear and not on the top row. A spawn schedules the next
    /// one two turns later (turn 3 sets 5) and sets the global flag false, blocking further spawns
    /// while it stays false.
    /// </summary>
    public void SpartanClassEffect(Unit unit, GameObject prefabOfAUnitToSpawn)
    {
        if (GameManager.instance.availableToSpawnThisTurn)
        {
            bool spawnedDamageDealingUnit = false;

            if (unit.turnToSpawnUnit == GameManager.instance.currentTurn)
            {
                spawnedDamageDealingUnit = false;
            }

            if (!spawnedDamageDealingUnit)
            {
                if (unit.turnToSpawnUnit == GameManager.instance.currentTurn)
                {
                    Vector2 tilePos = new Vector2(unit.transform.position.x,
                    unit.transform.position.y + 1);
                    Collider2D checkForTheTile = Physics2D.OverlapPoint(tilePos, 
                    LayerMask.GetMask("Tiles"));

                    if (checkForTheTile != null)
                    {
                        Tile tile = checkForTheTile.GetComponent<Tile>();

                        if (tile.IsClear() && tile.transform.position.y != GameManager.
                        instance.mapMaxY)
                        {
                            GameObject unitObj = Instantiate(prefabOfAUnitToSpawn, 
                            tilePos, Quaternion.identity);
                            Unit unitSpawned = unitObj.GetComponent<Unit>();
                            UnitsPanel.UpdateThisUnitsPanel(unitSpawned);

                            GameManager.instance.redUnitsList.Add(unitSpawned);

                            unitObj.transform.parent = GameObject.Find("RedPlayer").
                            transform;

                            spawnedDamageDealingUnit = true;

                            unit.turnToSpawnUnit = GameManager.instance.currentTurn + 2;
                            GameManager.instance.availableToSpawnThisTurn = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches the exact, case-sensitive string; any other value only logs.
    /// </summary>
    public void ChooseEffect(Unit unit)
    {
        switch (unit.unitEffect)
        {
            case "RedSoldier1":
                Soldier1Effect(unit);
                break;

            case "RedSoldier2":
                Soldier2Effect(unit.transform.position, GameManager.instance.
                mapMaxY, blueUnit);
                break;

            case "RedSoldier3":
                // Started on this component, so the sweep stops if this object is disabled or
                // destroyed mid-run.
                StartCoroutine(Soldier3Effect(unit.transform.position,
                GameManager.instance.mapMaxY));
                break;

            case "RedSoldier4":
                Soldier4Effect(unit.transform.position, unit.prefabUnitSpawnOnDeath);
                break;

            case "RedSoldier5":
                Soldier5Effect(unit);
                break;

            case "RedSpartanClass":
                SpartanClassEffect(unit, unit.spartanPrefab);
                break;

            default:
                Debug.Log("This unit doesn't have effect");
                break;
        }
    }

    /// <summary>
    /// Waits two real-time seconds, unaffected by Time.timeScale, before selecting the unit.
    /// </summary>
    public IEnumerator WaitThenSelectSirenAfterAttackingAndMoving(Unit unit)
    {
        yield return new WaitForSecondsRealtime(2f);

        unit.SelectUnitManually();
    }

}
