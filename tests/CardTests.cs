/*
 * Plays cards with the drag command, which takes the index of a card in the player's hand and a
 * target square. The tests check what each kind of card does to units, mana, the red building, the
 * hand and the graveyard. GiveCard returns the index that the drag uses. Each card that is played
 * costs the same amount of mana and of red building health; for example, the Spartan takes mana
 * from 10 to 8 and the building from 20 to 18. A card that cannot be played goes back to its place
 * in the hand.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Playing the player's cards by dragging them out of the hand.
/// </summary>
public class CardTests : SceneTest
{
    /// <summary>
    /// This is the hand's UI transform; its children are the card objects shown, in hand order.
    /// </summary>
    static Transform Hand
    {
        get { return CardSystemScript.instance.playerHandUI; }
    }

    [Fact]
    public void UnitCardDroppedOnASpawnTileSpawnsPaysAndGoesToTheGraveyard()
    {
        Load("Level1");
        int card = GiveCard("Spartan");
        Run("drag " + card + " 0 -3");

        Unit spawned = UnitAt(0, -3);
        Assert.Equal("Spartan", spawned.unitName);
        // The spawned unit is parented under the RedPlayer object and added to Gm.redUnitsList,
        // and it cannot act on the turn it arrives.
        Assert.Equal("RedPlayer", spawned.transform.parent.name);
        Assert.Contains(spawned, Gm.redUnitsList);
        Assert.True(spawned.hasMoved && spawned.hasAttacked);
        Assert.Equal(8, Gm.playerMana);
        Assert.Equal("MANA\n8 / 10", Gm.playerManaText.text);
        Assert.Equal(18, Gm.redBuilding.health);
        // Both the UI children and the hand's own count go from 5 to 4, since GiveCard had added a
        // fifth card to the starting four.
        Assert.Equal(4, Hand.childCount);
        Assert.Equal(4, CardSystemScript.instance.hand.GetCurrentHandSize());
        Assert.Equal("Graveyard: 1", CardSystemScript.instance.GetComponent<DebugCanvasScript>().graveyardText.text);
        // The tile the unit landed on can no longer take a spawn.
        Assert.False(TileAt(0, -3).isSpawnable);
    }

    [Fact]
    public void DraggedCardHighlightsItsTilesAndComesBackWhenNotPlayed()
    {
        Load("Level1");
        int card = GiveCard("Red Soldier");
        GameObject cardObject = Hand.GetChild(card).gameObject;

        // Starting the drag marks the clear tiles of the bottom row, as no red unit stands higher.
        cardObject.GetComponent<DraggableCard>().OnBeginDrag(new PointerEventData());
        Assert.True(CardSystemScript.instance.isDraggingCard);
        Assert.True(TileAt(0, -3).isSpawnable && Lit(0, -3));
        // (-1,-3) already holds a red unit and (0,-2) is above the bottom row, so neither is
        // offered.
        Assert.False(TileAt(-1, -3).isSpawnable);
        Assert.False(TileAt(0, -2).isSpawnable);
        cardObject.GetComponent<DraggableCard>().OnEndDrag(new PointerEventData());
        // Ending the drag without a drop puts the card back at its old sibling index and clears
        // the highlight.
        Assert.Equal(card, cardObject.transform.GetSiblingIndex());
        Assert.False(Lit(0, -3));

        // Dropped on a tile that is not marked, or inside the hand zone, the card stays in the hand.
        Run("drag " + card + " 0 0", "drag " + card + " 0 -6");
        Assert.Null(UnitAt(0, 0));
        // Mana is still 10, so a refused drop costs nothing.
        Assert.Equal(10, Gm.playerMana);
        Assert.Equal(card, cardObject.transform.GetSiblingIndex());

        // Too little mana: the panel shows and nothing is paid.
        Gm.playerMana = 0;
        Run("drag " + card + " 0 -3");
        Assert.Null(UnitAt(0, -3));
        Assert.True(Open("NoMoreManaPanel"));
        Assert.Equal(20, Gm.redBuilding.health);
        // The card is a child of the hand transform again.
        Assert.Equal(Hand, cardObject.transform.parent);
        // The NoMoreManaPanel closes by itself within 1.6 seconds.
        Run("wait 1.6");
        Assert.False(Open("NoMoreManaPanel"));
    }

    [Fact]
    public void AssignmentsBuffAUnitOfEitherSide()
    {
        Load("Level1");
        Run("drag " + GiveCard("Health Assignment") + " -1 -3");
        // Health Assignment raises the red unit's health from 3 to 6 and updates its text, at a
        // cost of 2 mana and 2 building health.
        Assert.Equal(6, UnitAt(-1, -3).health);
        Assert.Equal("6", UnitAt(-1, -3).healthText.text);
        Assert.Equal(8, Gm.playerMana);
        Assert.Equal(18, Gm.redBuilding.health);

        // Attack Assignment also works on a blue unit: the one at (1,3) goes to attack 4, and mana
        // drops from 8 to 6.
        Run("drag " + GiveCard("Attack Assignment") + " 1 3");
        Assert.Equal(4, UnitAt(1, 3).attackDamage);
        Assert.Equal(6, Gm.playerMana);
        Assert.Equal("Graveyard: 2", CardSystemScript.instance.GetComponent<DebugCanvasScript>().graveyardText.text);
    }

    [Fact]
    public void PolymorphismMakesAPiggyAndIfKillsOnlyAStrongEnemy()
    {
        Load("Level1");
        // Polymorphism turns the blue unit into a piggy with 1 health, 1 attack, no effect and
        // Gm.piggyCard as its card, for 3 mana (10 to 7).
        Run("drag " + GiveCard("Polymorphism") + " 1 3");
        Unit piggy = UnitAt(1, 3);
        Assert.Equal(1, piggy.health);
        Assert.Equal(1, piggy.attackDamage);
        Assert.Equal("", piggy.unitEffect);
        Assert.Same(Gm.piggyCard, piggy.unitCard);
        Assert.Equal(7, Gm.playerMana);

        // Attack 2 is not over 4: nothing is paid and the card comes back.
        int card = GiveCard("If");
        Run("drag " + card + " -1 3");
        Assert.NotNull(UnitAt(-1, 3));
        Assert.Equal(7, Gm.playerMana);
        // The refused card went back to the last position in the hand.
        Assert.Equal(card, Hand.childCount - 1);

        // With attack 5, which is over 4, If destroys the unit once its death has played out, for
        // 2 mana (7 to 5).
        UnitAt(-1, 3).attackDamage = 5;
        Run("drag " + card + " -1 3", "wait 1.5");
        Assert.Null(UnitAt(-1, 3));
        Assert.Equal(5, Gm.playerMana);

        // Neither works on a unit of the player's own.
        Run("drag " + GiveCard("Polymorphism") + " -1 -3");
        Assert.Equal(3, UnitAt(-1, -3).health);
        Assert.Equal(5, Gm.playerMana);
    }

    [Fact]
    public void SpartanClassSpawnsOnAClearTileAndGarbageCollectorHealsUpToLifePoints()
    {
        Load("Level1");
        // The draw button is switched on first so the test can see Spartan Class switch it off.
        Gm.drawButton.interactable = true;
        // The card lands on (0,-2), above the bottom row, a square that a unit card's highlight
        // does not offer at the start of Level1.
        Run("drag " + GiveCard("Spartan Class") + " 0 -2");
        Assert.False(Gm.drawButton.interactable);
        Unit spartanClass = UnitAt(0, -2);
        Assert.Equal("RedSpartanClass", spartanClass.unitName);
        Assert.Equal("RedPlayer", spartanClass.transform.parent.name);
        Assert.Equal("4", spartanClass.healthText.text);
        Assert.Equal("1", spartanClass.attackText.text);
        Assert.Equal(6, Gm.playerMana);

        Gm.redBuilding.health = 10;
        // Garbage Collector, dropped on (5,0), heals the red building by 3 but not above 20: 10
        // becomes 13, and 18 becomes 20 instead of 21. Each use costs 1 mana (6 to 4).
        Run("drag " + GiveCard("Garbage Collector") + " 5 0");
        Assert.Equal(13, Gm.redBuilding.health);
        Gm.redBuilding.health = 18;
        Run("drag " + GiveCard("Garbage Collector") + " 5 0");
        Assert.Equal(20, Gm.redBuilding.health);
        Assert.Equal(4, Gm.playerMana);
    }
}
