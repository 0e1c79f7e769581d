/*
 * Scores units for board evaluation. Eight fixed 8×7 integer grids, a primary and a row-reversed
 * mirror for each of knight, bishop, rook and king, give GetBoardWeight a value for a unit's
 * position, picked by type and color. GetUnitWeight adds a fixed value per type. No method writes
 * any field, so the tables stay as initialised and results depend only on the arguments.
 */
using UnityEngine;


public class Weight : MonoBehaviour
{
    /// <summary>
    /// RED knights read this table; rows are y 0 to 7 and columns x 0 to 6, matching the [y, x]
    /// lookup in GetBoardWeight.
    /// </summary>
    int[,] KnightBoardWeight = new int[,]
    {
        {-50, -40, -30, -30, -30, -40, -50},
        {-40, -20,   0,   0,   0, -20, -40},
        {-30,   0,  10,  15,  10,   0, -30},
        {-30,   5,  15,  20,  15,   5 ,-30},
        {-30,   0,  15,  20,  15,   0, -30},
        {-30,   5,  10,  15,  10,   5, -30},
        {-40, -20,   5,   5,   5, -20, -40},
        {-50, -40, -30, -30, -30, -40, -50},
    };
    
    /// <summary>
    /// Holds KnightBoardWeight's rows in reverse order, so row y here equals row 7 − y there; every
    /// non-RED knight reads it.
    /// </summary>
    int[,] KnightMirrorBoardWeight = new int[,]
    {
        {-50, -40, -30, -30, -30, -40, -50},
        {-40, -20,   5,   5,   5, -20, -40},
        {-30,   5,  10,  15,  10,   5, -30},
        {-30,   0,  15,  20,  15,   0, -30},
        {-30,   5,  15,  20,  15,   5 ,-30},
        {-30,   0,  10,  15,  10,   0, -30},
        {-40, -20,   0,   0,   0, -20, -40},
        {-50, -40, -30, -30, -30, -40, -50},
    };

    /// <summary>
    /// RED bishops read this table; BishopMirrorBoardWeight below holds the same rows in reverse
    /// order.
    /// </summary>
    int[,] BishopBoardWeight = new int[,]
   {
        {-20, -10, -10, -10, -10, -10, -20},
        {-10,   0,   0,   0,   0,   0, -10},
        {-10,   0,  10,  10,  10,   0, -10},
        {-10,   5,  10,  10,  10,   5, -10},
        {-10,   0,  10,  10,  10,   0, -10},
        {-10,  10,  10,  10,  10,  10, -10},
        {-10,   5,   0,   0,   0,   5, -10},
        {-20, -10, -10, -10, -10, -10, -20},
   };
    int[,] BishopMirrorBoardWeight = new int[,]
    {
        {-20, -10, -10, -10, -10, -10, -20},
        {-10,   5,   0,   0,   0,   5, -10},
        {-10,  10,  10,  10,  10,  10, -10},
        {-10,   0,  10,  10,  10,   0, -10},
        {-10,   5,  10,  10,  10,   5, -10},
        {-10,   0,  10,  10,  10,   0, -10},
        {-10,   0,   0,   0,   0,   0, -10},
        {-20, -10, -10, -10, -10, -10, -20},
    };
    /// <summary>
    /// RookMirrorBoardWeight reverses these rows too; for example, row 1 here reappears as row 6
    /// there.
    /// </summary>
    int[,] RookBoardWeight = new int[,]
    {
        {0,   0, 0, 0, 0,  0,  0},
        {5,  10, 10, 10, 10, 10, 5},
        {-5, 0,  5,  5,  5,  0, -5},
        {-5, 0,  5,  10,  5,  0, -5},
        {-5, 0,  5,  10,  5, 0, -5},
        {-5, 0,  5,  5,  5, 0, -5},
        {-5, 0,  0,  0,  0, 0, -5},
        {0, 0,  5, 0,  5,  0,  0}
    };

     int[,] RookMirrorBoardWeight = new int[,]
    {
        {0, 0,  5, 0,  5,  0,  0},
        {-5, 0, 0, 0, 0, 0, -5},
        {-5, 0,  5,  5,  5,  0, -5},
        {-5, 0,  5,  10,  5,  0, -5},
        {-5, 0,  5,  10,  5, 0, -5},
        {-5, 0,  5,  5,  5, 0, -5},
        {5,  10, 10, 10, 10, 10, 5},
        {0,   0, 0, 0, 0,  0,  0},
    };
    /// <summary>
    /// KingMirrorBoardWeight row y equals row 7 − y here, so both colors score the same at
    /// vertically mirrored positions.
    /// </summary>
    int[,] KingBoardWeight = new int[,]
    {
        {  0,   0,   0,   0,   0,   0,   0},
        { 50,  50,  50,  50,  50,  50,  50},
        {10,   10,  20,  30,  20,  10,  10},
        { 5,   5,  10,  25,  10,  5,  5},
        {0,   0,   0,  20,   0,   0,   0},
        { 5,  -5,-10,   0,-10,  -5,   5},
        { 5,  10, -10, -20,  10,  10,  5},
        {0,   0,   0,   0,   0,   0,   0}
    };
    int[,] KingMirrorBoardWeight = new int[,]
    {
        {0,   0,   0,   0,   0,   0,   0},
        { 5,  10, -10, -20,  10,  10,  5},
        { 5,  -5,-10,   0,-10,  -5,   5},
        {0,   0,   0,  20,   0,   0,   0},
        { 5,   5,  10,  25,  10,  5,  5},
        {10,  10,  20,  30,  20,  10,  10},
        { 50,  50,  50,  50,  50,  50,  50},
        {0,   0,   0,   0,   0,   0,   0}
    };



    /// <summary>
    /// The array is indexed [y, x], so y selects one of 8 rows (0 to 7) and x one of 7 columns (0
    /// to 6); positions are cut to int, and anything outside that range throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int GetBoardWeight(Unit.unitType type, Vector2 unitPosition, Unit.unitPlayerColor color)
    {
        // Any color other than RED reads the mirror table. Example: a RED rook at (3, 1) reads
        // RookBoardWeight[1, 3] = 10, while a non-RED rook at the same spot reads
        // RookMirrorBoardWeight[1, 3] = 0.
        switch (type)
        {
            case Unit.unitType.BISHOP:
                if (color == Unit.unitPlayerColor.RED)
                    return BishopBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
                else
                    return BishopMirrorBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
                
            case Unit.unitType.ROOK:
                if(color == Unit.unitPlayerColor.RED)
                    return RookBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
                else
                    return RookMirrorBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
            case Unit.unitType.KNIGHT:
                if (color == Unit.unitPlayerColor.RED)
                    return KnightBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
                else
                    return KnightMirrorBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
            case Unit.unitType.KING:
                if (color == Unit.unitPlayerColor.RED)
                    return KingBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
                else
                    return KingMirrorBoardWeight[(int)unitPosition.y, (int)unitPosition.x];
            // No table cell holds -1, so this value always marks a type with no table, such as
            // BUILDING.
            default: return -1;
        }
    }

    /// <summary>
    /// A fixed value per type, independent of position and color. KNIGHT and ROOK tie at 3,
    /// BUILDING's 10000 is thousands of times any other type's value, and unlisted types return -1.
    /// </summary>
    public int GetUnitWeight(Unit.unitType type)
    {
        switch (type)
        {
            case Unit.unitType.BISHOP:
                return 2;
            case Unit.unitType.ROOK:
                return 3;
            case Unit.unitType.KNIGHT:
                return 3;
            case Unit.unitType.KING:
                return 1;
            case Unit.unitType.BUILDING:
                return 10000;
            default: return -1;
        }
    }

}
