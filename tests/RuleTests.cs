/*
 * Tests the scoring and movement rules as plain calls with no scene loaded. Weight is added to a
 * bare GameObject, and the MovementCheck methods are called statically with a side flag and
 * coordinates. Each check returns whether a target square fits a piece's rule, so the tests pin
 * down which offsets each piece may use, both for moving and for finding enemies.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Board scoring and the movement rules that selection, moving and attacking rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void WeightScoresASquareForEitherColourAndAPiece()
    {
        Weight weight = new GameObject("Weight").AddComponent<Weight>();

        // A square's score follows its row (y); blue at row 7 - y scores what red scores at row y.
        Assert.Equal(20, weight.GetBoardWeight(Unit.unitType.KNIGHT, new Vector2(3, 3), Unit.unitPlayerColor.RED));
        Assert.Equal(50, weight.GetBoardWeight(Unit.unitType.KING, new Vector2(1, 1), Unit.unitPlayerColor.RED));
        Assert.Equal(10, weight.GetBoardWeight(Unit.unitType.KING, new Vector2(1, 6), Unit.unitPlayerColor.RED));
        Assert.Equal(5, weight.GetBoardWeight(Unit.unitType.BISHOP, new Vector2(1, 6), Unit.unitPlayerColor.RED));
        Assert.Equal(-10, weight.GetBoardWeight(Unit.unitType.BISHOP, new Vector2(6, 1), Unit.unitPlayerColor.RED));
        Assert.Equal(5, weight.GetBoardWeight(Unit.unitType.ROOK, new Vector2(2, 0), Unit.unitPlayerColor.BLUE));
        // The mirror rule is checked on every square with x from 0 to 6 and y from 0 to 7, for
        // each of the four pieces.
        foreach (Unit.unitType piece in new[] { Unit.unitType.KNIGHT, Unit.unitType.BISHOP, Unit.unitType.ROOK, Unit.unitType.KING })
        {
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 8; y++)
                {
                    Assert.Equal(weight.GetBoardWeight(piece, new Vector2(x, y), Unit.unitPlayerColor.RED),
                        weight.GetBoardWeight(piece, new Vector2(x, 7 - y), Unit.unitPlayerColor.BLUE));
                }
            }
        }
        // A BUILDING gets -1 as its square score.
        Assert.Equal(-1, weight.GetBoardWeight(Unit.unitType.BUILDING, Vector2.zero, Unit.unitPlayerColor.RED));
        // x = 8 is outside the table, so the lookup throws IndexOutOfRangeException rather than
        // clamping.
        Assert.Throws<System.IndexOutOfRangeException>(() => weight.GetBoardWeight(Unit.unitType.KING, new Vector2(8, 0), Unit.unitPlayerColor.RED));

        Assert.Equal(2, weight.GetUnitWeight(Unit.unitType.BISHOP));
        Assert.Equal(3, weight.GetUnitWeight(Unit.unitType.KNIGHT));
        Assert.Equal(1, weight.GetUnitWeight(Unit.unitType.KING));
        // A building weighs 10000, against 1 to 3 for the pieces weighed here, so it outweighs any
        // of them.
        Assert.Equal(10000, weight.GetUnitWeight(Unit.unitType.BUILDING));
    }

    [Fact]
    public void MainMovementIsTheThreeSquaresAheadOfEachSide()
    {
        // Red goes up the board, blue down; only the piece's position is rounded.
        Assert.True(MovementCheck.MainMovementCheck(true, 1, 2.4f, 4, 3));
        Assert.True(MovementCheck.MainMovementCheck(true, 2, 2, 4, 3));
        Assert.True(MovementCheck.MainMovementCheck(true, 3, 2, 4, 3));
        // Squares behind or beside the piece and squares two rows ahead are refused, and a square
        // that passes for red fails with the side flag false.
        Assert.False(MovementCheck.MainMovementCheck(true, 2, 2, 2, 3));
        Assert.False(MovementCheck.MainMovementCheck(true, 3, 2, 3, 3));
        Assert.False(MovementCheck.MainMovementCheck(true, 2, 2, 5, 3));
        Assert.False(MovementCheck.MainMovementCheck(false, 2, 2, 4, 3));
        // The AI variants accept different squares: the forward square accepted above is refused
        // here.
        Assert.True(MovementCheck.AIMainMovementCheck(true, 1, 2, 2, 3));
        Assert.False(MovementCheck.AIMainMovementCheck(true, 2, 2, 4, 3));

        // Enemies in the same squares are targets, buildings never.
        Assert.True(MovementCheck.MainGetEnemiesCheck(3.2f, 2, 4, 3, false));
        // The last flag marks a building; with it set, a square that would otherwise hold a target
        // does not.
        Assert.False(MovementCheck.MainGetEnemiesCheck(2, 2, 4, 3, true));
        Assert.True(MovementCheck.AIMainGetEnemiesCheck(1, 2, 2, 3, false));
        Assert.False(MovementCheck.AIMainGetEnemiesCheck(2, 2, 4, 3, false));
    }

    [Fact]
    public void ChessPiecesReachTheirOwnSquares()
    {
        Assert.True(MovementCheck.KingMovementCheck(true, -1, 0, -1, 0));
        Assert.False(MovementCheck.KingMovementCheck(true, 0, 0, 2, 0));
        Assert.True(MovementCheck.KnightMovementCheck(true, 1, 0, -2, 0));
        Assert.True(MovementCheck.KnightMovementCheck(true, -2, 0, 1, 0));
        Assert.False(MovementCheck.KnightMovementCheck(true, 1, 0, 1, 0));
        Assert.True(MovementCheck.BishopMovementCheck1(true, 1, 0, -1, 0));
        Assert.False(MovementCheck.BishopMovementCheck1(true, 1, 0, 0, 0));
        Assert.True(MovementCheck.RookMovementCheck1(true, 0, 0, -1, 0));
        Assert.False(MovementCheck.RookMovementCheck1(true, 1, 0, 1, 0));
        // The side flag matters here too: with it false, the same rook check is refused.
        Assert.False(MovementCheck.RookMovementCheck1(false, 0, 0, 1, 0));

        Assert.True(MovementCheck.KingGetEnemiesCheck(1, 0, 1, 0));
        // A target on the piece's own square, where every coordinate is 0, is not counted as an
        // enemy in reach.
        Assert.False(MovementCheck.KingGetEnemiesCheck(0, 0, 0, 0));
        Assert.True(MovementCheck.KnightGetEnemiesCheck(-1, 0, -2, 0));
        Assert.True(MovementCheck.BishopGetEnemiesCheck1(-1, 0, 1, 0));
        Assert.False(MovementCheck.BishopGetEnemiesCheck1(0, 0, 1, 0));
        Assert.True(MovementCheck.RookGetEnemiesCheck1(-1, 0, 0, 0));
        Assert.False(MovementCheck.RookGetEnemiesCheck1(1, 0, 1, 0));
    }
}
