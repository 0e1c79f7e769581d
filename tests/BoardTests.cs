/*
 * Drives loaded level scenes through text commands such as click, wait and space, then reads unit,
 * tile and GameManager state back to pin down the board rules. Squares are given as x then y; red
 * units start on the low rows and blue ones on the high rows, so red moves toward positive y.
 * Several tests set transform.position directly to build a position before clicking, and waits
 * give moves and attack animations time to finish before the checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Selecting, moving and attacking with units on the board, and reaching the far row.
/// </summary>
public class BoardTests : SceneTest
{
    [Fact]
    public void ClickingAUnitHighlightsTheSquaresAheadAndClickingOneMovesIt()
    {
        Load("Level1");
        // Selecting the red unit at (-1,-3) offers the three squares one row up, (-2,-2), (-1,-2)
        // and (0,-2), and lights the one under test.
        Run("click -1 -3");
        Assert.True(UnitAt(-1, -3).selected);
        Assert.True(TileAt(-2, -2).isWalkable && TileAt(-1, -2).isWalkable && TileAt(0, -2).isWalkable);
        Assert.True(Lit(0, -2));
        // The square two rows ahead and the squares beside the unit on its own row are not
        // offered.
        Assert.False(TileAt(-1, -1).isWalkable || TileAt(-2, -3).isWalkable || TileAt(0, -3).isWalkable);

        // After the move and a one-second wait, the unit stands on (0,-2), its old square is empty
        // and the walkable marks are cleared.
        Run("click 0 -2", "wait 1");
        Unit moved = UnitAt(0, -2);
        Assert.NotNull(moved);
        Assert.Null(UnitAt(-1, -3));
        Assert.False(TileAt(-1, -2).isWalkable);

        // In game mode 1 one action ends the side's actions: the other red unit cannot move now.
        Assert.True(UnitAt(1, -3).hasMoved);
        Run("click 1 -3");
        Assert.False(TileAt(1, -2).isWalkable);

        // Clicking the selected unit again lets it go.
        Run("click 0 -2", "click 0 -2");
        Assert.False(moved.selected);
        Assert.Null(Gm.selectedUnit);
    }

    [Fact]
    public void ChessUnitsMoveByThePieceTheirTagNames()
    {
        Load("Level2");
        Run("click 0 -3");
        Assert.Equal("RedKing", UnitAt(0, -3).tag);
        // The RedKing tag picks the king's rule, so a sideways square (-1,-3) and a diagonal
        // square (1,-2) are offered, but (0,-1), two rows ahead, is not.
        Assert.True(TileAt(-1, -3).isWalkable && TileAt(1, -2).isWalkable && TileAt(0, -2).isWalkable);
        Assert.False(TileAt(0, -1).isWalkable);

        Run("click -2 -3");
        Assert.Equal("RedKnight", UnitAt(-2, -3).tag);
        // The knight at (-2,-3) gets its L-shaped jumps, for example (-1,-1) at +1,+2 and (0,-2)
        // at +2,+1, while the adjacent squares (-1,-3) and (-2,-2) are refused.
        Assert.True(TileAt(-1, -1).isWalkable && TileAt(-3, -1).isWalkable && TileAt(0, -2).isWalkable);
        Assert.False(TileAt(-1, -3).isWalkable || TileAt(-2, -2).isWalkable);

        // A bishop's two-square step needs the square between to be walkable.
        Unit bishop = Spawn("Athena", 0, 0);
        // Cleared so that the bishop, spawned in the middle of a turn, can still be selected.
        bishop.hasMoved = false;
        // The knight is moved onto (1,1), so the step to (2,2), whose middle square it now blocks,
        // is refused, while (-2,2) stays reachable.
        UnitAt(-2, -3).transform.position = new Vector3(1, 1, 0);
        Run("click 0 0");
        Assert.True(TileAt(-1, -1).isWalkable && TileAt(-2, -2).isWalkable && TileAt(-2, 2).isWalkable);
        Assert.False(TileAt(1, 1).isWalkable || TileAt(2, 2).isWalkable || TileAt(0, 1).isWalkable);
    }

    [Fact]
    public void AttackExchangesDamageKillsTheEnemyAndMovesIntoItsSquare()
    {
        Load("Level1");
        Unit blue = UnitAt(-1, 3);
        // Moving the blue unit onto (0,-2) puts it in the red unit's forward squares, so selecting
        // the red unit shows the blue unit's weapon icon and lists it in enemiesInRange.
        blue.transform.position = new Vector3(0, -2, 0);
        Run("click -1 -3");
        Assert.True(blue.weaponIcon.activeSelf);
        Assert.Contains(blue, UnitAt(-1, -3).enemiesInRange);

        // Clicking the enemy's square attacks. Within 0.4 seconds there are two DamageIcon
        // objects, one for each side's hit, and selection stays locked until the exchange is over.
        Run("click 0 -2", "wait 0.4");
        Assert.Equal(2, Object.FindObjectsOfType<DamageIcon>().Length);
        Assert.False(Gm.canUnitsBeSelected);
        Run("wait 2");
        Assert.True(blue == null);
        Unit red = UnitAt(0, -2);
        // The red unit starts at 3 health, so ending at 1 means the counter-hit dealt 2. The red
        // unit also now stands on (0,-2), the square the enemy held.
        Assert.Equal(1, red.health);
        Assert.Equal("1", red.healthText.text);
        Assert.True(red.hasAttacked);
        Assert.True(Gm.canUnitsBeSelected);
        Assert.Empty(Object.FindObjectsOfType<DamageIcon>());
    }

    [Fact]
    public void BuildingCountsHitsUpToFiftyThenFallsAndGuardBuildingEnds()
    {
        Load("Level5");
        // The red units are placed at (1,3) and (-1,2), within reach of the blue building's square
        // (0,4), and the blue unit from (2,3) is set at (3,0) for the second half.
        UnitAt(0, -3).transform.position = new Vector3(1, 3, 0);
        UnitAt(-2, -3).transform.position = new Vector3(-1, 2, 0);
        UnitAt(2, 3).transform.position = new Vector3(3, 0, 0);
        // The building's health counts hits upward: one hit takes 47 to 49, and the next hit takes
        // it past 49, so the building falls.
        Gm.blueBuilding.health = 47;
        Run("click 1 3");
        Assert.True(Gm.blueBuilding.weaponIcon.activeSelf);
        Run("click 0 4", "wait 1");
        Assert.Equal(49, Gm.blueBuilding.health);
        Assert.Equal("49", Gm.blueBuilding.GetComponent<Building>().buildingHealth.text);

        // In game mode 5 another unit may still act this turn.
        Run("click -1 2", "click 0 4", "wait 1");
        Assert.True(Gm.blueBuilding == null);
        Assert.True(Open("RedVictoryPanel"));
        Assert.Equal(0, Time.timeScale);

        // A building that attacks falls itself when the counter-attack takes it to 50.
        Unit blue = UnitAt(3, 0);
        Gm.redBuilding.health = 49;
        // The building is made the selected unit before Attack is called directly, without a
        // click.
        Gm.selectedUnit = Gm.redBuilding;
        Gm.redBuilding.Attack(blue);
        Run("wait 0.1");
        Assert.True(Gm.redBuilding == null);
        // The blue defender stays on (3,0) after the building falls.
        Assert.Equal(new Vector3(3, 0, 0), blue.transform.position);
    }

    [Fact]
    public void UnitOnTheFarRowDiesTwoTurnsLaterAndHitsTheEnemyBuilding()
    {
        Load("Level1");
        // The AI card system is switched off so that the computer's turn does not change the
        // board.
        AICardSystemScript.instance.enabled = false;
        Unit red = Spawn("Spartan", 0, 3);
        // A red unit that arrives on the far row y = 3 at turn 1 gets turnToDestroyUnit 3, two
        // turns ahead.
        Assert.Equal(3, red.turnToDestroyUnit);
        // Space ends the player's turn, and the 11-second wait outlasts the computer's ten-second
        // turn, which brings currentTurn to 3.
        Run("space", "wait 11");
        Assert.Equal(3, Gm.currentTurn);
        Run("wait 1.5");
        Assert.True(red == null);
        // When the unit leaves, the blue building goes from 20 to 18, a hit of 2.
        Assert.Equal(18, Gm.blueBuilding.health);
    }
}
