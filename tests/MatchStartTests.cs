/*
 * Loads Level1 with a numeric second argument and checks the opening state. Both buildings have 20
 * health, each side has 10 mana, and each side's four-card hand mixes unit and spell cards. Every
 * label matches its card or unit data. The shuffle test loads the level with 1 and then with 2 and
 * expects each side's opening hand to differ between the two.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// How a match starts: life, mana, labels and the two opening hands.
/// </summary>
public class MatchStartTests : SceneTest
{
    /// <summary>
    /// Collects a hand's card names in child order, so two hands compare by order as well as by
    /// content.
    /// </summary>
    static List<string> Names(Transform hand)
    {
        List<string> names = new List<string>();
        for (int i = 0; i < hand.childCount; i++)
        {
            names.Add(hand.GetChild(i).GetComponent<CardDisplay>().card.cardName);
        }
        return names;
    }

    [Fact]
    public void BothSidesStartWithLifeManaAndFourCardsThatShowTheirOwnData()
    {
        Load("Level1", 1);
        Run("wait 0.1");
        Assert.Equal(20, Gm.redBuilding.health);
        Assert.Equal(20, Gm.blueBuilding.health);
        Assert.Equal("MANA\n10 / 10", Gm.playerManaText.text);
        Assert.Equal("MANA\n10 / 10", Gm.enemyManaText.text);
        Assert.Equal("3", UnitAt(-1, -3).healthText.text);
        Assert.Equal("2", UnitAt(-1, -3).attackText.text);
        Assert.Equal("2", UnitAt(1, 3).healthText.text);
        // After the four opening cards, the player's deck shows 9 and the computer's shows 4.
        Assert.Equal("Deck: 9", Text("Deck"));
        Assert.Equal("Graveyard: 0", Text("Graveyard"));
        Assert.Equal("Deck: 4", Text("AIDeck"));
        Assert.Equal("Graveyard: 0", Text("AIGraveyard"));

        foreach (Transform hand in new[] { CardSystemScript.instance.playerHandUI, AICardSystemScript.instance.aiHandUI })
        {
            Assert.Equal(4, hand.childCount);
            // kinds is indexed by the cardType value cast to int, so each hand must hold at least
            // one card of type 0 and one of type 1.
            bool[] kinds = new bool[2];
            for (int i = 0; i < hand.childCount; i++)
            {
                CardDisplay card = hand.GetChild(i).GetComponent<CardDisplay>();
                kinds[(int)card.card.cardType] = true;
                Assert.Equal(card.card.cardName, card.nameText.text);
                Assert.Equal(card.card.manaCost.ToString(), card.manaCostText.text);
                if (card.card.cardType == CardType.unit)
                {
                    Assert.Equal(card.card.attack.ToString(), card.attackText.text);
                    Assert.Equal(card.card.health.ToString(), card.healthText.text);
                }
                else
                {
                    // Cards that are not units have no attack text object at all.
                    Assert.Null(card.attackText);
                }
            }
            Assert.True(kinds[0] && kinds[1]);
        }
    }

    [Fact]
    public void BothDecksAreShuffled()
    {
        Load("Level1", 1);
        List<string> player = Names(CardSystemScript.instance.playerHandUI);
        List<string> computer = Names(AICardSystemScript.instance.aiHandUI);
        Load("Level1", 2);
        // The list comparison depends on order, so the same four names in a different order still
        // count as a different hand.
        Assert.NotEqual(player, Names(CardSystemScript.instance.playerHandUI));
        Assert.NotEqual(computer, Names(AICardSystemScript.instance.aiHandUI));
    }
}
