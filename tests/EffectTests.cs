/*
 * Sets off each unit effect by playing the unit's card, by spawning the unit, or by firing its
 * animator's Death trigger, and then checks the board. Red effects are tested on the player's
 * turn. Blue ones are tested after space has passed the turn to the computer, in most cases with
 * the AI card system switched off. Waits give deaths and moves time to play out before the checks.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The red and blue units' effects, picked by their unitEffect.
/// </summary>
public class EffectTests : SceneTest
{
    /// <summary>
    /// Returns true only when every card in the player's hand has its DraggableCard enabled; an
    /// empty hand gives true, since the loop never clears the flag.
    /// </summary>
    static bool CardsEnabled()
    {
        Transform hand = CardSystemScript.instance.playerHandUI;
        bool enabled = true;
        for (int i = 0; i < hand.childCount; i++)
        {
            enabled &= hand.GetChild(i).GetComponent<DraggableCard>().enabled;
        }
        return enabled;
    }

    [Fact]
    public void RedSoldier1PicksAnOwnUnitForTwoMoreAttack()
    {
        Load("Level1");
        Run("drag " + GiveCard("Alexander The Great") + " 0 -3");
        // Playing Alexander The Great starts a targeting step: the hand's cards are disabled and
        // the player's own units are lit as choices.
        Assert.True(Gm.isUnitTargeting);
        Assert.False(CardsEnabled());
        Assert.True(Lit(-1, -3));

        // Clicking a blue unit does not end the targeting; only one of the player's own units is
        // accepted.
        Run("click 1 3");
        Assert.True(Gm.isUnitTargeting);
        Run("click -1 -3");
        // The chosen unit's attack goes from 2 to 4. After that, targeting ends, the cards are
        // enabled again and the highlight is cleared.
        Assert.Equal(4, UnitAt(-1, -3).attackDamage);
        Assert.False(Gm.isUnitTargeting);
        Assert.True(CardsEnabled());
        Assert.False(Lit(-1, -3));
    }

    [Fact]
    public void RedSoldier2PullsTheNearestUnitAheadAndRedSoldier5MovesTwice()
    {
        Load("Level1");
        Unit blue = UnitAt(1, 3);
        // The blue unit is moved to (0,2), in the column where Athena will arrive.
        blue.transform.position = new Vector3(0, 2, 0);
        Run("drag " + GiveCard("Athena") + " 0 -3");
        // When Athena arrives at (0,-3), the blue unit is pulled to (0,-2), right in front of her.
        Assert.Equal(new Vector3(0, -2, 0), blue.transform.position);

        Run("drag " + GiveCard("Red Soldier") + " 2 -3");
        Unit soldier = UnitAt(2, -3);
        // Red Soldier arrives with hasMoved false, unlike units from other cards, which arrive
        // already marked as having acted.
        Assert.False(soldier.hasMoved);
        Run("click 2 -3", "click 2 -2", "wait 1");
        // After its first step the soldier stays selected, with hasMoved still false and the next
        // square offered; only the second step sets hasMoved.
        Assert.False(soldier.hasMoved);
        Assert.True(soldier.selected);
        Assert.True(TileAt(2, -1).isWalkable);
        Run("click 2 -1", "wait 1");
        Assert.Equal(new Vector3(2, -1, 0), soldier.transform.position);
        Assert.True(soldier.hasMoved);
    }

    [Fact]
    public void RedSoldier3And4ActWhenTheyDie()
    {
        Load("Level1");
        Unit blue = UnitAt(-1, 3);
        // The blue unit is placed at (0,1). When Hercules dies at (0,-2), that blue unit is gone
        // as well.
        blue.transform.position = new Vector3(0, 1, 0);
        Spawn("Hercules", 0, -2).animatorUnit.SetTrigger("Death");
        Run("wait 2.5");
        Assert.Null(UnitAt(0, -2));
        Assert.True(blue == null);

        // When Medusa dies at (2,-2), a Little Philosopher is left one row back at (2,-3) as a red
        // unit that cannot act this turn.
        Spawn("Medusa", 2, -2).animatorUnit.SetTrigger("Death");
        Run("wait 1");
        Unit philosopher = UnitAt(2, -3);
        Assert.Equal("Little Philosopher", philosopher.unitName);
        Assert.Equal("RedPlayer", philosopher.transform.parent.name);
        Assert.Contains(philosopher, Gm.redUnitsList);
        Assert.True(philosopher.hasMoved);
    }

    [Fact]
    public void SpartanClassSpawnsASpartanAheadWhenThePlayersTurnComes()
    {
        Load("Level1");
        AICardSystemScript.instance.enabled = false;
        Run("drag " + GiveCard("Spartan Class") + " 0 -2", "wait 1");
        // Right after Spartan Class is played, nothing has appeared ahead of it.
        Assert.Null(UnitAt(0, -1));
        // Ending the turn and waiting through the computer's turn brings turn 3, the player's next
        // turn. A Spartan then appears on (0,-1), and turnToSpawnUnit moves on to 5.
        Run("space", "wait 11");
        Assert.Equal(3, Gm.currentTurn);
        Unit spartan = UnitAt(0, -1);
        Assert.Equal("Spartan", spartan.unitName);
        Assert.Contains(spartan, Gm.redUnitsList);
        Assert.Equal(5, UnitAt(0, -2).turnToSpawnUnit);
    }

    [Fact]
    public void BlueSoldiersPullStunAndMoveTwice()
    {
        Load("Level1");
        AICardSystemScript.instance.enabled = false;
        Run("space");
        Unit red = UnitAt(-1, -3);
        // Blue Soldier 2 at (-1,1) pulls the red unit in its column from (-1,-3) to (-1,0), right
        // in front of it.
        Spawn("Blue Soldier 2", -1, 1);
        Assert.Equal(new Vector3(-1, 0, 0), red.transform.position);

        // Blue Soldier 6 stuns the red unit at (1,-3) until turn 7.
        Spawn("Blue Soldier 6", 1, 1);
        Unit stunned = UnitAt(1, -3);
        Assert.True(stunned.isStuned);
        Assert.Equal(7, stunned.turnToEndStun);

        Unit fast = Spawn("Blue Soldier 5", 3, 2);
        UnitAI.instance.AttackUnitAI(fast);
        Run("wait 1");
        Assert.True(fast.transform.position.y < 2);
        // After one step, Blue Soldier 5 has movedTimes 1 and hasMoved still false, so it may move
        // again.
        Assert.Equal(1, fast.movedTimes);
        Assert.False(fast.hasMoved);

        // Back on the player's turn the stunned unit still cannot act.
        Run("wait 10");
        // The ten-second wait lets the computer's turn time out, so playerTurn is back to 1.
        Assert.Equal(1, Gm.playerTurn);
        Run("click 1 -3");
        Assert.True(stunned.hasMoved);
        Assert.False(TileAt(1, -2).isWalkable);
    }

    [Fact]
    public void BlueSoldier3And4ActWhenTheyDie()
    {
        Load("Level1");
        AICardSystemScript.instance.enabled = false;
        Run("space");
        Unit red = UnitAt(1, -3);
        Spawn("Blue Soldier 3", 1, 0).animatorUnit.SetTrigger("Death");
        Run("wait 2");
        Assert.True(red == null);

        Spawn("Blue Soldier 4", -2, 1).animatorUnit.SetTrigger("Death");
        Run("wait 1");
        Unit spawned = UnitAt(-2, 2);
        Assert.Equal("Blue Soldier 1", spawned.unitName);
        Assert.Contains(spawned, Gm.blueUnitsList);
        Assert.Contains(spawned, AICardSystemScript.instance.blueUnits);
    }

    [Fact]
    public void StunnedUnitsAreHeldUntilTheirEndTurn()
    {
        Load("Level1");
        Unit red = UnitAt(-1, -3);
        Unit blue = UnitAt(1, 3);
        red.isStuned = true;
        red.turnToEndStun = 3;
        blue.isStuned = true;
        blue.turnToEndStun = Gm.currentTurn;
        // Red's end turn 3 has not been reached, so it stays stunned and is marked as having moved
        // and attacked. Blue's end turn is the current turn, so its stun ends and hasMoved stays
        // false.
        Gm.CheckIfUnitsAreStunned();
        Assert.True(red.hasMoved && red.hasAttacked && red.isStuned);
        Assert.False(blue.isStuned || blue.hasMoved);
    }
}
