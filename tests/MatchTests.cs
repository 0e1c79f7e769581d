/*
 * Plays whole turns by ending the player's turn with space or the EndTurn button and waiting
 * through the computer's turn, which ends by itself after ten seconds. It checks drawing and
 * fatigue, the mana refill, the computer's card play and moves, the win and loss panels with their
 * PlayerPrefs flags, and the audio sources. Gm.playerTurn is 1 while the player acts and 2 during
 * the computer's turn. currentTurn counts each side's turn, so the player's second turn is turn 3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Turns, draws, the computer's turn, sound, and how a match is won or lost.
/// </summary>
public class MatchTests : SceneTest
{
    [Fact]
    public void PlayerDrawsEachTurnAFullHandDiscardsAndAnEmptyDeckHurtsTheBuilding()
    {
        Load("Level1");
        CardSystemScript cards = CardSystemScript.instance;
        Assert.Equal(4, cards.hand.GetCurrentHandSize());
        // The 15-second wait covers the computer's turn. The player's draw at turn 3 brings the
        // hand to 5 and leaves 8 cards in the deck.
        Run("press EndTurn", "wait 15");
        Assert.Equal(3, Gm.currentTurn);
        Assert.Equal(5, cards.hand.GetCurrentHandSize());
        Assert.Equal("Deck: 8", Text("Deck"));

        // The Draw button draws once, as the turn's draw does, and switches itself off.
        Gm.drawButton.interactable = true;
        Run("press Draw");
        Assert.False(Gm.drawButton.interactable);
        // With the hand at 5, each of the eight draws (the button's and these seven) sends its
        // card to the graveyard: the deck goes from 8 to 0, the graveyard from 0 to 8, and the
        // hand stays at 5.
        for (int i = 0; i < 7; i++)
        {
            cards.DrawFromDeck();
        }
        Assert.Equal(5, cards.playerHandUI.childCount);
        Assert.Equal("Deck: 0", Text("Deck"));
        Assert.Equal("Graveyard: 8", Text("Graveyard"));

        double health = Gm.redBuilding.health;
        // With the deck empty, a draw costs the red building fatigueDamage and adds nothing to the
        // graveyard.
        cards.DrawFromDeck();
        Assert.Equal(health - cards.fatigueDamage, Gm.redBuilding.health);
        Assert.Equal("Graveyard: 8", Text("Graveyard"));
    }

    [Fact]
    public void EndTurnPassesTheTurnRefillsManaAndDisablesThePlayersCards()
    {
        Load("Level1");
        Run("click -1 -3");
        // Mana is lowered on both sides so that the refill to 10 can be seen.
        Gm.playerMana = 4;
        Gm.aiMana = 3;
        Run("space");
        Assert.Equal(2, Gm.playerTurn);
        Assert.Equal(2, Gm.currentTurn);
        // The computer's mana is refilled when its turn starts.
        Assert.Equal(10, Gm.aiMana);
        Assert.Null(Gm.selectedUnit);
        Assert.False(UnitAt(-1, -3).selected);
        // Ending the turn deselects the unit and clears its walkable tiles.
        Assert.False(TileAt(-1, -2).isWalkable);
        Assert.False(Gm.endTurnButton.interactable);
        Assert.All(CardSystemScript.instance.playerHandUI.GetComponentsInChildren<DraggableCard>(), card => Assert.False(card.enabled));
        Run("press EndTurn", "space");
        // During the computer's turn, neither the button nor space ends the turn again.
        Assert.Contains("EndTurn is not interactable", output.ToString());
        Assert.Equal(2, Gm.playerTurn);

        Run("wait 15");
        Assert.Equal(1, Gm.playerTurn);
        Assert.Equal(10, Gm.playerMana);
        Assert.Equal("MANA\n10 / 10", Gm.playerManaText.text);
        Assert.True(Gm.endTurnButton.interactable);
        Assert.All(CardSystemScript.instance.playerHandUI.GetComponentsInChildren<DraggableCard>(), card => Assert.True(card.enabled));
    }

    [Fact]
    public void ComputerShowsACardPlaysItMovesAndHandsTheTurnBack()
    {
        Load("Level1");
        Transform aiHand = AICardSystemScript.instance.aiHandUI;
        // After 2.5 seconds the computer has drawn up to 5 cards and is showing the card it is
        // about to play.
        Run("press EndTurn", "wait 2.5");
        Assert.Equal(5, aiHand.childCount);
        Assert.True(Open("UnitCardToDisplay") || Open("SpellCardToDisplay"));

        Run("wait 2");
        Assert.False(Open("UnitCardToDisplay") || Open("SpellCardToDisplay"));
        Assert.Equal(4, aiHand.childCount);
        Assert.Equal("Graveyard: 1", Text("AIGraveyard"));
        // The computer's card is paid for out of the blue building's health and its mana, as the
        // player's cards are.
        Assert.True(Gm.blueBuilding.health < 20);
        Assert.True(Gm.aiMana < 10);

        Run("wait 9");
        Assert.Equal(1, Gm.playerTurn);
        // By the player's next turn, at least one blue unit has left row 3.
        Assert.Contains(Gm.blueUnitsList, unit => unit.transform.position.y < 3);
    }

    [Fact]
    public void ComputerKeepsItsCardsWhenItsBuildingCannotPayAndStillMoves()
    {
        Load("Level1");
        // With 1 health, the blue building cannot pay for any card, so no card is shown or played.
        // The computer still draws up to 5 and moves.
        Gm.blueBuilding.health = 1;
        Run("press EndTurn", "wait 5");
        Assert.False(Open("UnitCardToDisplay") || Open("SpellCardToDisplay"));
        Assert.Equal(5, AICardSystemScript.instance.aiHandUI.childCount);
        Assert.Equal("Graveyard: 0", Text("AIGraveyard"));
        Run("wait 5");
        Assert.Equal(1, Gm.playerTurn);
        Assert.Contains(Gm.blueUnitsList, unit => unit.transform.position.y < 3);
    }

    [Fact]
    public void ComputerTurnEndsAfterTenSecondsAnyway()
    {
        Load("Level1");
        AICardSystemScript.instance.enabled = false;
        // With the AI cards off, the turn is still the computer's at 9.5 seconds. It comes back by
        // 10.5 seconds, with secondsCount reset to 0.
        Run("press EndTurn", "wait 9.5");
        Assert.Equal(2, Gm.playerTurn);
        Run("wait 1");
        Assert.Equal(1, Gm.playerTurn);
        Assert.Equal(0, Gm.secondsCount);
    }

    [Fact]
    public void BlueBuildingFallingWinsAndUnlocksTheNextLevel()
    {
        Load("Level1");
        Gm.blueBuilding.health = 0;
        Run("wait 0.1");
        Assert.True(Open("RedVictoryPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioManager.instance.winMusic.isPlaying);
        Assert.False(AudioManager.instance.backgroundMusic.isPlaying);
        // Exactly 25 particle systems whose names start with Fireworks are in the scene after the
        // win.
        Assert.Equal(25, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("Fireworks")));
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Won"));
        // Space after the win does not change playerTurn.
        Run("space");
        Assert.Equal(1, Gm.playerTurn);
    }

    [Fact]
    public void RedBuildingFallingLosesAndRelocksTheNextLevelUnlessWonBefore()
    {
        Load("Level2");
        PlayerPrefs.SetInt("Level3", 1);
        Gm.redBuilding.health = 0;
        Run("wait 0.1");
        Assert.True(Open("BlueVictoryPanel"));
        Assert.True(AudioManager.instance.defeatMusic.isPlaying);
        Assert.False(AudioManager.instance.backgroundMusic.isPlaying);
        // A loss on Level2 sets Level3 back to 0 unless Level2Won is set, as the second load
        // shows.
        Assert.Equal(0, PlayerPrefs.GetInt("Level3"));

        Load("Level2");
        PlayerPrefs.SetInt("Level3", 1);
        PlayerPrefs.SetInt("Level2Won", 1);
        Gm.redBuilding.health = 0;
        Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level3"));

        Load("Level5");
        Gm.blueBuilding.health = 0;
        Run("wait 0.1");
        Assert.True(Open("RedVictoryPanel"));
        // Winning Level5 writes no Level6 key.
        Assert.False(PlayerPrefs.HasKey("Level6"));
    }

    [Fact]
    public void UnitModesEndWhenOneSideHasNoUnits()
    {
        Load("Level3");
        foreach (Unit unit in Gm.blueUnitsList)
        {
            Object.Destroy(unit.gameObject);
        }
        Run("wait 0.1");
        Assert.True(Open("RedVictoryPanel"));

        Load("Level4");
        foreach (Unit unit in Gm.redUnitsList)
        {
            Object.Destroy(unit.gameObject);
        }
        Run("wait 0.1");
        Assert.True(Open("BlueVictoryPanel"));
        Assert.False(Open("RedVictoryPanel"));

        // Level1 plays on when a side has no units.
        Load("Level1");
        foreach (Unit unit in Gm.blueUnitsList)
        {
            Object.Destroy(unit.gameObject);
        }
        Run("wait 0.1");
        Assert.False(Open("RedVictoryPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundEffectsPlayByIndexAndMusicStopsForTheResult()
    {
        Load("Level1");
        AudioManager audio = AudioManager.instance;
        Assert.True(audio.backgroundMusic.isPlaying);
        // soundFX is indexed by the int fields drawCardSound and endTurnSound. The draw sound is
        // already playing right after the load.
        Assert.True(audio.soundFX[audio.drawCardSound].isPlaying);
        Assert.False(audio.soundFX[audio.endTurnSound].isPlaying);
        Run("space");
        Assert.True(audio.soundFX[audio.endTurnSound].isPlaying);
        // PlayDefeat stops the background music and starts defeatMusic.
        audio.PlayDefeat();
        Assert.False(audio.backgroundMusic.isPlaying);
        Assert.True(audio.defeatMusic.isPlaying);
    }
}
