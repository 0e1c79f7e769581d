/*
 * Highlights the tiles a unit may move to. Each method returns at once if the unit has already
 * moved; otherwise it gathers every Tile in the scene, keeps those within tileSpeed steps by
 * Manhattan distance, and asks a MovementCheck rule whether each qualifies, calling Highlight on
 * those that pass. The methods differ only in which rule they ask; the bishop and rook versions
 * run two passes with two rules. None of them clears earlier highlights or returns a result.
 */
using UnityEngine;

public class WalkableTiles : MonoBehaviour
{
    /*General method for all tiles*/
    public static void MainMovementGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY )
    {
        // A unit that has moved gets no highlights at all; units spawned by Soldier4Effect start
        // this way.
        if (hasMoved)
        {
            return;
        }

        // Searched fresh on every call; FindObjectsOfType skips inactive objects, so disabled
        // tiles are never highlighted.
        Tile[] tileArray = FindObjectsOfType<Tile>();

        // Distance is |dx| + |dy|, a diamond: from (2, 3) with speed 2, tile (3, 4) scores 2 and
        // is checked, while (4, 4) scores 3 and is skipped.
        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                // Arguments interleave tile and unit: clear flag, tile x, unit x, tile y, unit y;
                // only a true result highlights the tile.
                if (MovementCheck.MainMovementCheck(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }
    }

    /*General method for all tiles*/
    public static void AIMainMovementGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY )
    {
        // Same filter as MainMovementGetWalkableTiles but decides with AIMainMovementCheck.
        if (hasMoved)
        {
            return;
        }

        Tile[] tileArray = FindObjectsOfType<Tile>();

        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                if (MovementCheck.AIMainMovementCheck(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }
    }

    /*************** Specific implementations for certain tiles ***************/
    /************************** Knight tiles implementation ******************/
    public static void KnightGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY)
    {
        // Same distance filter with KnightMovementCheck as the rule; tileSpeed still caps the
        // Manhattan distance of every candidate.
        if (hasMoved)
        {
            return;
        }

        Tile[] tileArray = FindObjectsOfType<Tile>();

        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                // The speed check runs first, so the rule only sees tiles within reach.
                if (MovementCheck.KnightMovementCheck(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }
    }
    /************************** Bishop tiles implementation ******************/
    public static void BishopGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY)
    {
        // Two passes over one tile array, with BishopMovementCheck1 then BishopMovementCheck2; the
        // highlighted set is their union, and a tile passing both is highlighted twice.
        if (hasMoved)
        {
            return;
        }

        Tile[] tileArray = FindObjectsOfType<Tile>();

        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                if (MovementCheck.BishopMovementCheck1(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }

        // Repeats the distance filter so both rules see the same candidates.
        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                if (MovementCheck.BishopMovementCheck2(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }
    }

    /************************** King tiles implementation ******************/
    public static void KingGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY)
    {
        // Single pass using KingMovementCheck under the tileSpeed distance limit.
        if (hasMoved)
        {
            return;
        }

        Tile[] tileArray = FindObjectsOfType<Tile>();

        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                // As elsewhere, a tile must pass both the distance test and this rule.
                if (MovementCheck.KingMovementCheck(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }
    }

    /************************** Rook tiles implementation ******************/
    public static void RookGetWalkableTiles(bool hasMoved, int tileSpeed,
    float transformPositionX, float transformPositionY)
    {
        // Like the bishop version: RookMovementCheck1 and RookMovementCheck2 each get a pass, and
        // their results combine by highlighting.
        if (hasMoved)
        {
            return;
        }

        Tile[] tileArray = FindObjectsOfType<Tile>();

        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                if (MovementCheck.RookMovementCheck1(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    tileArray[i].Highlight();
                }
            }
        }

        // Reuses the array fetched at the start, so both passes see the same tiles.
        for (int i = 0; i < tileArray.Length; i++)
        {
            /*If the distance is 0, it should be the transform of the selected unit*/

            if (Mathf.Abs(transformPositionX - tileArray[i].transform.position.x)
            + Mathf.Abs(transformPositionY - tileArray[i].transform.position.y) <= tileSpeed)
            {
                if (MovementCheck.RookMovementCheck2(tileArray[i].IsClear(), 
                tileArray[i].transform.position.x, transformPositionX, tileArray[i].
                transform.position.y, transformPositionY) == true)
                {
                    // A tile already lit by the first pass is highlighted again if it also passes
                    // here.
                    tileArray[i].Highlight();
                }
            }
        }
    }
}
