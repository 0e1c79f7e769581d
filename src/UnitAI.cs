/*
 * Plays the blue side's turn. MoveOrAttackAI is a coroutine that walks a copy of blueUnits with
 * pauses, and hands each unit that has neither moved nor attacked to AttackUnitAI. AttackUnitAI
 * makes that unit GameManager's selected unit, calls the WalkableTiles and MovementCheck helpers,
 * then reads unit.enemiesInRange and highlightedTiles. It either attacks a random in-range enemy
 * tagged Red or moves to one of the highlighted tiles, and resets shared tile state afterwards.
 * AICheckTilesAndHighlight separately marks clear tiles where blue units may spawn, and
 * AddDeathSpawnedUnitsToTheList rebuilds blueUnits from GameManager's blue list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitAI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several UnitAI components exist, the last one to wake is the one
    /// stored.
    /// </summary>
    public static UnitAI instance;

    [Header("AI")]
    public List<Unit> blueUnits = new List<Unit>();
    /// <summary>
    /// Set to true only at the end of MoveOrAttackAI; nothing in this class sets it back to false.
    /// </summary>
    public bool isAIMoveFinished = false;
    /// <summary>
    /// Candidate destinations read by AttackUnitAI and ChoseClosestTile; it is cleared at the end
    /// of every AttackUnitAI call, so it only ever holds tiles for the unit being processed.
    /// </summary>
    public List<Tile> highlightedTiles = new List<Tile>();
    /// <summary>
    /// Filled by AICheckTilesAndHighlight, which appends to it without clearing it first, so
    /// entries from earlier calls remain.
    /// </summary>
    public List<Tile> highlightedSpawnableTiles = new List<Tile>();

    /// <summary>
    /// ChoseClosestTile measures distances to this transform, so it must be assigned before any AI
    /// move.
    /// </summary>
    [Header("Main Building")]
    public Transform redMainBuilding;

    private void Awake()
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
    /// Runs AttackUnitAI for every blue unit in a single frame, with no pauses and without the
    /// hasMoved/hasAttacked check that MoveOrAttackAI applies; blueUnits must not change during the
    /// loop, since foreach over a List throws if it does.
    /// </summary>
    public void MoveOrAttack()
    {
        foreach (var unit in blueUnits)
        {
            AttackUnitAI(unit);
            Tile.ResetTiles();
        }
    }
    /// <summary>
    /// A unit that is already selected is only deselected and takes no action on this call.
    /// Otherwise it becomes GameManager.selectedUnit before tiles and enemies are computed, because
    /// the attack and move calls below all go through selectedUnit rather than the unit parameter.
    /// </summary>
    public void AttackUnitAI(Unit unit)
    {
        unit.ResetWeaponIcons();

        if (unit.selected)
        {
            unit.selected = false;
            GameManager.instance.selectedUnit = null;
            Tile.ResetTiles();
        }
        else
        {
            if (GameManager.instance.selectedUnit != null)
            {
                GameManager.instance.selectedUnit.selected = false;
            }

            unit.selected = true;
            GameManager.instance.selectedUnit = unit;
            Tile.ResetTiles();

            // In diverse movement the piece kind comes from the tag; a tag containing none of
            // King, Bishop, Knight or Rook computes no tiles or enemies, so enemiesInRange keeps
            // whatever it already held.
            if (GameManager.instance.movementType == (int) GameManager.MovementType.diverseMovement)
            {
                if (GameManager.instance.selectedUnit.tag.Contains("King"))
                {
                    string whatUnitMove = "King";
                    WalkableTiles.KingGetWalkableTiles(unit.hasMoved, unit.tileSpeed, unit.transform.position.x, unit.transform.position.y);
                    MovementCheck.GetEnemies(unit.enemiesInRange, unit.transform.position.x, unit.transform.position.y, GameManager.instance, unit.hasAttacked, unit.attackRange, whatUnitMove);
                }
                else if (GameManager.instance.selectedUnit.tag.Contains("Bishop"))
                {
                    string whatUnitMove = "Bishop";
                    WalkableTiles.BishopGetWalkableTiles(unit.hasMoved, unit.tileSpeed, unit.transform.position.x, unit.transform.position.y);
                    MovementCheck.GetEnemies(unit.enemiesInRange, unit.transform.position.x, unit.transform.position.y, GameManager.instance, unit.hasAttacked, unit.attackRange, whatUnitMove);
                }
                else if (GameManager.instance.selectedUnit.tag.Contains("Knight"))
                {
                    string whatUnitMove = "Knight";
                    WalkableTiles.KnightGetWalkableTiles(unit.hasMoved, unit.tileSpeed, unit.transform.position.x, unit.transform.position.y);
                    MovementCheck.GetEnemies(unit.enemiesInRange, unit.transform.position.x, unit.transform.position.y, GameManager.instance, unit.hasAttacked, unit.attackRange, whatUnitMove);
                }
                else if (GameManager.instance.selectedUnit.tag.Contains("Rook"))
                {
                    string whatUnitMove = "Rook";
                    WalkableTiles.RookGetWalkableTiles(unit.hasMoved, unit.tileSpeed, unit.transform.position.x, unit.transform.position.y);
                    MovementCheck.GetEnemies(unit.enemiesInRange, unit.transform.position.x, unit.transform.position.y, GameManager.instance, unit.hasAttacked, unit.attackRange, whatUnitMove);
                }
            }
            else if (GameManager.instance.movementType == (int) GameManager.MovementType.mainMovement)
            {
                // Main movement rounds the position to whole tiles before both lookups and passes
                // an empty piece name to GetEnemies.
                string whatUnitMove = "";
                WalkableTiles.AIMainMovementGetWalkableTiles(unit.hasMoved, unit.tileSpeed, Mathf.RoundToInt(unit.transform.position.x), Mathf.RoundToInt(unit.transform.position.y));
                MovementCheck.GetEnemies(unit.enemiesInRange, Mathf.RoundToInt(unit.transform.position.x), Mathf.RoundToInt(unit.transform.position.y), GameManager.instance, unit.hasAttacked, unit.attackRange, whatUnitMove);
            }

            // Attacking takes priority: a unit with any enemy in range never moves during this
            // call, even when the chosen attack does not happen.
            if (unit.enemiesInRange.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so any listed enemy can
                // be picked. The collider found at its position on the Obstacle layer must have a
                // tag containing Red for the attack to go ahead.
                Collider2D col = Physics2D.OverlapPoint(GameManager.instance.selectedUnit.enemiesInRange[Random.Range(0, GameManager.instance.selectedUnit.enemiesInRange.Count)].transform.position, LayerMask.GetMask("Obstacle"));
                if (col.gameObject.tag.Contains("Red"))
                {
                    Unit tempUnitTOAttack = col.GetComponent<Unit>();
                    if (GameManager.instance.selectedUnit != null)
                    {
                        // The target must still be in the list and the attacker must not have
                        // attacked yet.
                        if (GameManager.instance.selectedUnit.enemiesInRange.Contains(tempUnitTOAttack) == true && GameManager.instance.selectedUnit.hasAttacked == false)
                        {
                            GameManager.instance.selectedUnit.AIAnimationEventAttack(tempUnitTOAttack);
                            // The trigger depends on rounded x values. Equal x plays
                            // AIAttackFront, a larger target x plays AIAttackFrontLeft, and a
                            // smaller one plays AIAttackFrontRight. For example, an attacker at x
                            // 2.9 (rounds to 3) against a target at x 3.1 (also 3) plays the front
                            // animation.
                            if (Mathf.RoundToInt(tempUnitTOAttack.transform.position.x) == Mathf.RoundToInt(GameManager.instance.selectedUnit.transform.position.x))
                            {
                                Debug.Log("Play AI AttackFront Animation");
                                tempUnitTOAttack.weaponIcon.SetActive(true);
                                GameManager.instance.selectedUnit.animatorUnit.SetTrigger("AIAttackFront");
                            }
                            else if (Mathf.RoundToInt(tempUnitTOAttack.transform.position.x) > Mathf.RoundToInt(GameManager.instance.selectedUnit.transform.position.x))
                            {
                                Debug.Log("Play AI AttackFrontLeft Animation");
                                tempUnitTOAttack.weaponIcon.SetActive(true);
                                GameManager.instance.selectedUnit.animatorUnit.SetTrigger("AIAttackFrontLeft");
                            }
                            else if (Mathf.RoundToInt(tempUnitTOAttack.transform.position.x) < Mathf.RoundToInt(GameManager.instance.selectedUnit.transform.position.x))
                            {
                                Debug.Log("Play AI AttackFrontRight Animation");
                                tempUnitTOAttack.weaponIcon.SetActive(true);
                                GameManager.instance.selectedUnit.animatorUnit.SetTrigger("AIAttackFrontRight");
                            }
                        }
                    }
                }
            }
            else if (highlightedTiles.Count > 0)
            {
                // Random.Range(0, 2) yields 0 or 1, so about half the moves head for the tile
                // nearest the red main building and the rest go to a random highlighted tile.
                int randomMove = Random.Range(0, 2);

                if (randomMove == 0)
                {
                    ChoseClosestTile();
                }
                else if (randomMove == 1)
                {
                    GameManager.instance.selectedUnit.Move(highlightedTiles[Random.Range(0, highlightedTiles.Count)].transform.position);
                }


            }
        }

        // Runs on every path, including the deselect one, so the next unit starts with reset tiles
        // and an empty highlightedTiles; both GameManager lists are also pruned of units destroyed
        // during this action.
        Tile.ResetTiles();
        highlightedTiles.Clear();
        GameManager.instance.RemoveUnitsMissingsFromList(GameManager.instance.redUnitsList);
        GameManager.instance.RemoveUnitsMissingsFromList(GameManager.instance.blueUnitsList);
    }

    /// <summary>
    /// Iterating a ToList copy lets blueUnits gain or lose units while the coroutine is paused
    /// without breaking the loop.
    /// </summary>
    public IEnumerator MoveOrAttackAI()
    {
        // Проходим по всем юнитам синей команды
        var blueUnitsCopy = blueUnits.ToList();
        foreach (Unit blueUnit in blueUnitsCopy)
        {
            blueUnit.enemiesInRange.Clear();
            // The null check comes after the one-second wait, so a unit destroyed during the pause
            // is caught; Unity's overloaded == treats destroyed objects as null.
            yield return new WaitForSeconds(1f);
            // A unit that has done either action is skipped entirely; a half-finished turn is not
            // completed here.
            if (blueUnit == null || blueUnit.hasAttacked || blueUnit.hasMoved)
            {
                continue;
            }
            if (!blueUnit.hasAttacked && !blueUnit.hasMoved)
            {
                AttackUnitAI(blueUnit);
                Tile.ResetTiles();
                yield return new WaitForSeconds(1.5f);
            }

        }

        // Runs only after every unit has had its turn and pauses, so the finished flag is raised
        // once the whole side is done.
        RemoveMissingsFromList();
        GameManager.instance.selectedUnit = null;
        isAIMoveFinished = true;
    }

    /// <summary>
    /// Walks backwards so that RemoveAt never shifts an element that has not been checked yet. For
    /// [A, null, null] it removes index 2, then index 1, leaving [A]; a forward walk would skip the
    /// second null.
    /// </summary>
    public void RemoveMissingsFromList()
    {
        for (int i = blueUnits.Count - 1; i > -1; i--)
        {
            if (blueUnits[i] == null)
            {
                blueUnits.RemoveAt(i); // Удалить элемент из списка, если юнит равен null
            }
        }
    }

    /// <summary>
    /// A linear scan for the smallest distance to redMainBuilding; the strict &lt; keeps the first
    /// tile on ties, so distances [4, 2, 2] choose index 1. If that tile is not walkable, the unit
    /// goes to a random highlighted tile instead, which can be the same tile. Requires
    /// GameManager.selectedUnit to be set; does nothing on an empty list.
    /// </summary>
    public void ChoseClosestTile()
    {
        if (highlightedTiles.Count > 0)
        {
            Tile tileClosestToMainBuilding = highlightedTiles[0];
            float distance = Vector2.Distance(highlightedTiles[0].transform.position, redMainBuilding.position);
            int index = 0;

            for (int i = 0; i < highlightedTiles.Count; i++)
            {
                if (Vector2.Distance(highlightedTiles[i].transform.position, redMainBuilding.position) < distance)
                {
                    tileClosestToMainBuilding = highlightedTiles[i];
                    distance = Vector2.Distance(highlightedTiles[i].transform.position, redMainBuilding.position);
                    index = i;
                }
            }
            if (!tileClosestToMainBuilding.isWalkable)
            {
                GameManager.instance.selectedUnit.Move(highlightedTiles[Random.Range(0, highlightedTiles.Count)].transform.position);

            }
            else
                GameManager.instance.selectedUnit.Move(highlightedTiles[index].transform.position);
        }

    }

    /// <summary>
    /// Clears the flag on units in blueUnits only; GameManager.selectedUnit is left unchanged.
    /// </summary>
    public void ResetSelectedBlueUnits()
    {
        foreach (Unit blueUnit in blueUnits)
        {
            blueUnit.selected = false;
        }
    }

    /// <summary>
    /// Finds the lowest y among living blue units, starting from mapMaxY. If that value is below
    /// mapMaxY, every clear tile strictly above it is highlighted. Otherwise, when there are no
    /// living blue units or all sit on the top row, only clear tiles on row mapMaxY are
    /// highlighted. Example: mapMaxY 7 with blue units at y 5 and 3 gives 3, so clear tiles on rows
    /// 4 to 7 qualify.
    /// </summary>
    public void AICheckTilesAndHighlight()
    {
        float minimalNumberOfYTiles = GameManager.instance.mapMaxY;
        foreach (Unit unit in GameManager.instance.blueUnitsList)
        {
            if (unit == null || unit.isDead)
            {
                continue;
            }
            else
            {
                float y = unit.transform.position.y;

                if (y <= minimalNumberOfYTiles)
                {
                    minimalNumberOfYTiles = y;
                }
            }

        }
        // Scans the scene for Tile components on every call rather than using a cached list.
        Tile[] allTiles = GameObject.FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            if (minimalNumberOfYTiles != GameManager.instance.mapMaxY)
            {
                if (tile.transform.position.y > minimalNumberOfYTiles && tile.IsClear())
                {
                    tile.HighlightTilesWhereToSpawn();
                    highlightedSpawnableTiles.Add(tile);
                }
            }
            else if (tile.transform.position.y == GameManager.instance.mapMaxY)
            {
                if (tile.IsClear())
                {
                    tile.HighlightTilesWhereToSpawn();
                    highlightedSpawnableTiles.Add(tile);
                }
            }


        }
    }

    /// <summary>
    /// Replaces blueUnits with the current contents of GameManager.blueUnitsList, which picks up
    /// units added there, such as by UnitAIEffects.Soldier4Effect.
    /// </summary>
    public void AddDeathSpawnedUnitsToTheList()
    {
        blueUnits.Clear();
        foreach (Unit blueUnit in GameManager.instance.blueUnitsList)
        {
            blueUnits.Add(blueUnit);
        }
    }


}
