/*
 * Decides from grid coordinates which tiles a piece may step to and which units it may attack.
 * Each check compares a target cell with the mover's cell plus fixed offsets. The Main pair allows
 * the three cells one row up and the AIMain pair the three cells one row down. The King, Knight,
 * Bishop and Rook sets follow chess steps, with bishop and rook reaching at most two cells.
 * Two-cell checks probe the cell in between with a 2D point query on the Tiles layer and need a
 * walkable tile there. GetEnemies scans every Unit in the scene, filters by distance, turn and
 * shape, fills the caller's list and shows weapon icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MovementCheck : MonoBehaviour
{
    /// <summary>
    /// Returns true when condition holds and the tile lies in the row directly above the rounded
    /// mover position, in the same column or one column to either side. Only x and y are rounded;
    /// tileX and tileY are compared as given, so they must already hold whole numbers. Example: x =
    /// 2.4, y = 3 rounds to (2, 3), so tiles (1, 4), (2, 4) and (3, 4) pass and (2, 2) fails.
    /// </summary>
    public static bool MainMovementCheck(bool condition, float tileX, float x, float tileY, float y) 
    {
        // Mathf.RoundToInt sends halfway values to the even integer, so x = 2.5 rounds to 2 while
        // x = 3.5 rounds to 4.
        if (condition && tileX == Mathf.RoundToInt(x) + 1 && tileY == Mathf.RoundToInt(y) + 1)
        {
            return true;
        }
        else if (condition && tileX == Mathf.RoundToInt(x) && tileY == Mathf.RoundToInt(y) + 1)
        {
            return true;
        }
        else if (condition && tileX == Mathf.RoundToInt(x) - 1 && tileY == Mathf.RoundToInt(y) + 1) 
        {
            return true;
        }
        else 
        {
            return false;
        }
    }
    /// <summary>
    /// Same three cells above as MainMovementCheck, but both positions are rounded, so units
    /// slightly off the grid still match, and any unit flagged isBuilding is rejected.
    /// </summary>
    public static bool MainGetEnemiesCheck(float unitX, float x, float unitY, float y, bool isBuilding) 
    {
        if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) + 1 && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) + 1  && !isBuilding)
        {
            return true;
        }
        else if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) + 1  && !isBuilding)
        {
            return true;
        }
        else if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) - 1 && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) + 1 && !isBuilding)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Mirror of MainMovementCheck for the row below: with x = 2, y = 3 the passing tiles are (1,
    /// 2), (2, 2) and (3, 2).
    /// </summary>
    public static bool AIMainMovementCheck(bool condition, float tileX, float x, float tileY, float y) 
    {
        if (condition && tileX == Mathf.RoundToInt(x) + 1 && tileY == Mathf.RoundToInt(y) - 1)
        {
            return true;
        }
        else if (condition && tileX == Mathf.RoundToInt(x) && tileY == Mathf.RoundToInt(y) - 1)
        {
            return true;
        }
        else if (condition && tileX == Mathf.RoundToInt(x) - 1 && tileY == Mathf.RoundToInt(y) - 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Row-below counterpart of MainGetEnemiesCheck; GetEnemies uses it on the second player's
    /// turn, so the two players look in opposite directions.
    /// </summary>
    public static bool AIMainGetEnemiesCheck(float unitX, float x, float unitY, float y, bool isBuilding) 
    {
        if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) + 1 && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) - 1  && !isBuilding)
        {
            return true;
        }
        else if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) - 1  && !isBuilding)
        {
            return true;
        }
        else if (Mathf.RoundToInt(unitX) == Mathf.RoundToInt(x) - 1 && Mathf.RoundToInt(unitY) == Mathf.RoundToInt(y) - 1  && !isBuilding)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True for the four diagonal neighbours. Nothing is rounded here, so these are exact float
    /// comparisons that only match when both positions lie on whole numbers.
    /// </summary>
    public static bool BishopMovementCheck1(bool condition, float tileX, float x, float tileY, float y) 
    {
        if (condition && tileX == x + 1 && tileY == y + 1)
        {
            return true;
        }
        else if (condition && tileX == x - 1 && tileY == y - 1)
        {
            return true;
        }
        else if (condition && tileX == x + 1 && tileY == y - 1)
        {
            return true;
        }
        else if (condition && tileX == x - 1 && tileY == y + 1)
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Two-cell diagonal step. The cell between is found from the target by stepping one cell back
    /// toward the mover, e.g. mover (0, 0) and tile (2, 2) probe (1, 1). The step is allowed only
    /// if a Tiles-layer collider sits at that point and its Tile is walkable; an empty point yields
    /// false.
    /// </summary>
    public static bool BishopMovementCheck2(bool condition, float tileX, float x, float tileY, float y) 
    {
        if (condition && tileX == x + 2 && tileY == y + 2)
        {
            // Limiting the query to the Tiles layer keeps colliders on other layers at the same
            // point from being returned.
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX - 1, tileY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x - 2 && tileY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX + 1, tileY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x + 2 && tileY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX - 1, tileY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x - 2 && tileY == y + 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX + 1, tileY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True for the eight L-shaped offsets, one by two in either order with any signs. No cell in
    /// between is probed, so nothing blocks this move.
    /// </summary>
    public static bool KnightMovementCheck(bool condition, float tileX, float x, float tileY, float y) 
    {
        if ((condition && tileX == x + 1 && tileY == y + 2) || (condition && tileX == x + 2 && tileY == y + 1) || (condition && tileX == x - 1 && tileY == y + 2) || 
        (condition && tileX == x - 2 && tileY == y + 1) || (condition && tileX == x + 1 && tileY == y - 2) || (condition && tileX == x + 2 && tileY == y - 1) || 
        (condition && tileX == x - 1 && tileY == y - 2) || (condition && tileX == x - 2 && tileY == y - 1))
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// True for the eight cells around the mover; the mover's own cell never matches because every
    /// offset is nonzero on at least one axis.
    /// </summary>
    public static bool KingMovementCheck(bool condition, float tileX, float x, float tileY, float y) 
    {
        if ((condition && tileX == x && tileY == y + 1) || (condition && tileX == x + 1 && tileY == y + 1) || 
        (condition && tileX == x + 1 && tileY == y) || (condition && tileX == x - 1 && tileY == y +1) || 
        (condition && tileX == x - 1 && tileY == y) || (condition && tileX == x - 1 && tileY == y - 1) || 
        (condition && tileX == x && tileY == y - 1) || (condition && tileX == x + 1 && tileY == y - 1))
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// True for the four orthogonal neighbours, again using exact float equality.
    /// </summary>
    public static bool RookMovementCheck1(bool condition, float tileX, float x, float tileY, float y) 
    {
        if (condition && tileX == x && tileY == y + 1)
        {
            return true;
        }
        else if (condition && tileX == x && tileY == y - 1)
        {
            return true;
        }
        else if (condition && tileX == x + 1 && tileY == y)
        {
            return true;
        }
        else if (condition && tileX == x - 1 && tileY == y)
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Two-cell straight step, allowed only when the cell between is a walkable tile; e.g. mover
    /// (3, 1) and tile (1, 1) probe (2, 1).
    /// </summary>
    public static bool RookMovementCheck2(bool condition, float tileX, float x, float tileY, float y) 
    {
        if (condition && tileX == x && tileY == y + 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX, tileY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x && tileY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX, tileY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x + 2 && tileY == y)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX - 1, tileY), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (condition && tileX == x - 2 && tileY == y)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(tileX + 1, tileY), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Rebuilds enemiesInRange for a mover at the given position and turns on the weapon icon of
    /// each unit it adds. A unit is added when it is within attackRange by Manhattan distance,
    /// matches the shape check for the current movement type and has a playerNumber other than
    /// gm.playerTurn, and only while hasAttacked is false.
    /// </summary>
    public static void GetEnemies(List<Unit> enemiesInRange, float transformPositionX, float transformPositionY, GameManager gm, bool hasAttacked, int attackRange, string tag)
    {
        // Clearing first means the list ends empty when no unit qualifies or when the movement
        // type is neither of the two modes handled below.
        enemiesInRange.Clear();

        bool test;

        // In main mode the direction of the three-cell check follows whose turn it is; a
        // playerTurn that is neither the first nor second player keeps the row-above result
        // computed first.
        if (GameManager.instance.movementType == (int) GameManager.MovementType.mainMovement) 
        {
            foreach (var unit in FindObjectsOfType<Unit>())
            {
                // On whole-number positions, the cell straight ahead is 1 away and the two
                // diagonal cells 2 away, so an attackRange of 1 admits only the unit directly
                // ahead.
                if (Mathf.Abs(transformPositionX - unit.transform.position.x) + Mathf.Abs(transformPositionY - unit.transform.position.y) <= attackRange)
                {
                    test = MovementCheck.MainGetEnemiesCheck(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY, unit.isBuilding);
                    if (gm.playerTurn == (int) GameManager.PlayerTurn.firstPlayer) 
                    {
                        test = MovementCheck.MainGetEnemiesCheck(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY, unit.isBuilding);
                    }
                    else if (gm.playerTurn == (int) GameManager.PlayerTurn.secondPlayer)
                    {
                        test = MovementCheck.AIMainGetEnemiesCheck(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY, unit.isBuilding);
                    }
                }
                else
                {
                    test = false;
                }
                    
                if (test && unit.playerNumber != gm.playerTurn && !hasAttacked)
                {
                    enemiesInRange.Add(unit);
                    // Icons are only shown when it is not the AI's turn, so the AI collects
                    // targets without marking them.
                    if (GameManager.instance.aiTurn != true)
                    {
                        unit.weaponIcon.SetActive(true);
                    }
                }
            }
        } 

        // Diverse mode picks the shape from the mover's tag, and an unrecognised tag finds
        // nothing. Unlike main mode, isBuilding is not consulted and icons are shown on every
        // turn.
        if (GameManager.instance.movementType == (int) GameManager.MovementType.diverseMovement) 
        {
            foreach (var unit in FindObjectsOfType<Unit>())
            {
                // The distance filter also caps the shapes: a knight target is 3 away, so it needs
                // attackRange of at least 3, while king and bishop diagonals need 2.
                if (Mathf.Abs(transformPositionX - unit.transform.position.x) + Mathf.Abs(transformPositionY - unit.transform.position.y) <= attackRange)
                {
                    if (tag == "King") 
                    {
                        test = MovementCheck.KingGetEnemiesCheck(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else if (tag == "Bishop")
                    {
                        test = MovementCheck.BishopGetEnemiesCheck1(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else if (tag == "Knight")
                    {
                        test = MovementCheck.KnightGetEnemiesCheck(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else if (tag == "Rook")
                    {
                        test = MovementCheck.RookGetEnemiesCheck1(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else
                    {
                        test = false;
                    }

                    if (test && unit.playerNumber != gm.playerTurn && !hasAttacked)
                    {
                        enemiesInRange.Add(unit);
                        unit.weaponIcon.SetActive(true);
                    }
                }
            }

            //for bishop and rook second leg
            foreach (var unit in FindObjectsOfType<Unit>())
            {
                // Second pass for the two-cell legs. These cells lie at a different distance from
                // the first pass's cells (bishop 4 against 2, rook 2 against 1), so no unit is
                // added twice, and with attackRange below 4 a bishop's second leg never matches.
                if (Mathf.Abs(transformPositionX - unit.transform.position.x) + Mathf.Abs(transformPositionY - unit.transform.position.y) <= attackRange)
                {
                    if (tag == "Bishop")
                    {
                        test = MovementCheck.BishopGetEnemiesCheck2(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else if (tag == "Rook")
                    {
                        test = MovementCheck.RookGetEnemiesCheck2(unit.transform.position.x, transformPositionX, unit.transform.position.y, transformPositionY);
                    }
                    else
                    {
                        test = false;
                    }

                    if (test && unit.playerNumber != gm.playerTurn && !hasAttacked)
                    {
                        enemiesInRange.Add(unit);
                        unit.weaponIcon.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same eight neighbours as KingMovementCheck, without the condition flag, compared with exact
    /// float equality on unit and mover positions.
    /// </summary>
    public static bool KingGetEnemiesCheck(float unitX, float x, float unitY, float y)
    {
        if (unitX == x && unitY == y + 1 || (unitX == x + 1 && unitY == y + 1) || 
        (unitX == x + 1 && unitY == y) || (unitX == x - 1 && unitY == y +1) || 
        (unitX == x - 1 && unitY == y) || (unitX == x - 1 && unitY == y - 1) || 
        (unitX == x && unitY == y - 1) || (unitX == x + 1 && unitY == y - 1))
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Attack counterpart of BishopMovementCheck1: a unit on any of the four diagonal neighbours.
    /// </summary>
    public static bool BishopGetEnemiesCheck1(float unitX, float x, float unitY, float y) 
    {
        if (unitX == x + 1 && unitY == y + 1)
        {
            return true;
        }
        else if (unitX == x - 1 && unitY == y - 1)
        {
            return true;
        }
        else if (unitX == x + 1 && unitY == y - 1)
        {
            return true;
        }
        else if (unitX == x - 1 && unitY == y + 1)
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Attack counterpart of BishopMovementCheck2: the unit must be two diagonal cells away and the
    /// cell between it and the mover must be a walkable tile, e.g. mover (4, 4) and unit (2, 6)
    /// probe (3, 5).
    /// </summary>
    public static bool BishopGetEnemiesCheck2(float unitX, float x, float unitY, float y) 
    {
        if (unitX == x + 2 && unitY == y + 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX - 1, unitY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;    
            }
        }
        if (unitX == x - 2 && unitY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX + 1, unitY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (unitX == x + 2 && unitY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX - 1, unitY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (unitX == x - 2 && unitY == y + 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX + 1, unitY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Attack counterpart of KnightMovementCheck, with the same eight L-shaped offsets and no probe
    /// of the cells between.
    /// </summary>
    public static bool KnightGetEnemiesCheck(float unitX, float x, float unitY, float y) 
    {
        if ((unitX == x + 1 && unitY == y + 2) || (unitX == x + 2 && unitY == y + 1) || (unitX == x - 1 && unitY == y + 2) || 
        (unitX == x - 2 && unitY == y + 1) || (unitX == x + 1 && unitY == y - 2) || (unitX == x + 2 && unitY == y - 1) || 
        (unitX == x - 1 && unitY == y - 2) || (unitX == x - 2 && unitY == y - 1))
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Attack counterpart of RookMovementCheck1: units on the four orthogonal neighbours.
    /// </summary>
    public static bool RookGetEnemiesCheck1(float unitX, float x, float unitY, float y)
    {
        if (unitX == x && unitY == y + 1)
        {
            return true;
        }
        else if (unitX == x && unitY == y - 1)
        {
            return true;
        }
        else if (unitX == x + 1 && unitY == y)
        {
            return true;
        }
        else if (unitX == x - 1 && unitY == y)
        {
            return true;
        }
        else
        {  
            return false;
        }
    }

    /// <summary>
    /// Attack counterpart of RookMovementCheck2. The + 0 terms leave that axis unchanged, so mover
    /// (0, 0) and unit (0, 2) probe (0, 1).
    /// </summary>
    public static bool RookGetEnemiesCheck2(float unitX, float x, float unitY, float y)
    {
        if (unitX == x && unitY == y + 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX + 0, unitY - 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (unitX == x && unitY == y - 2)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX + 0, unitY + 1), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (unitX == x + 2 && unitY == y)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX - 1, unitY + 0), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        if (unitX == x - 2 && unitY == y)
        {
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(unitX + 1, unitY + 0), LayerMask.GetMask("Tiles"));
            if (collider != null && collider.GetComponent<Tile>().isWalkable == true)
            {
                return true;
            }
        }
        return false;
    }
}
