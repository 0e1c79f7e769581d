using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the example, hands in typed lines and steps frames, as the start does.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected void Load(string scene, int seed = 1)
    {
        EngineLoop.Reset();
        EngineLoop.logWriter = TextWriter.Null;
        PlayerPrefs.filePath = prefs;
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        EngineLoop.LoadScene(scene);
        EngineLoop.Step();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    protected static GameManager Gm
    {
        get { return GameManager.instance; }
    }

    protected static Unit UnitAt(float x, float y)
    {
        return UnityEngine.Object.FindObjectsOfType<Unit>().FirstOrDefault(u => u.transform.position == new Vector3(x, y, 0));
    }

    protected static Tile TileAt(float x, float y)
    {
        return Physics2D.OverlapPoint(new Vector2(x, y), LayerMask.GetMask("Tiles")).GetComponent<Tile>();
    }

    protected static bool Lit(float x, float y)
    {
        return TileAt(x, y).tileAnimator.GetInteger("highlightAnimation") == 1;
    }

    /// <summary>
    /// Puts the named card in the player's hand the way CardSystemScript.DrawFromDeck does, as the
    /// last card.
    /// </summary>
    protected static int GiveCard(string name)
    {
        CardSystemScript cards = CardSystemScript.instance;
        CardObject card = Scenes.cards[name];
        GameObject cardObject = UnityEngine.Object.Instantiate(card.cardType == CardType.unit ? cards.unitCard : cards.spellCard, cards.playerHandUI);
        cardObject.GetComponent<CardDisplay>().card = card;
        cards.hand.AddCard(cardObject);
        EngineLoop.Step();
        return cards.playerHandUI.childCount - 1;
    }

    /// <summary>
    /// Places a unit from its prefab on the board under its side, as a card's effect does.
    /// </summary>
    protected static Unit Spawn(string name, float x, float y)
    {
        GameObject prefab = Scenes.cards[name].unitPrefab;
        GameObject spawned = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        Unit unit = spawned.GetComponent<Unit>();
        spawned.transform.parent = GameObject.Find(unit.playerNumber == 1 ? "RedPlayer" : "BluePlayer").transform;
        (unit.playerNumber == 1 ? Gm.redUnitsList : Gm.blueUnitsList).Add(unit);
        if (unit.playerNumber == 2)
        {
            UnitAI.instance.blueUnits.Add(unit);
            AICardSystemScript.instance.blueUnits.Add(unit);
        }
        EngineLoop.Step();
        return unit;
    }

    protected static string Text(string label)
    {
        return Scenes.labels.First(l => l.name == label).text;
    }

    protected static bool Open(string panel)
    {
        return Scenes.panels.Any(p => p != null && p.name == panel && p.activeInHierarchy);
    }

    /// <summary>
    /// The engine catches what a script throws, as Unity does; a test fails on any of it.
    /// </summary>
    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(EngineLoop.errors);
    }
}
