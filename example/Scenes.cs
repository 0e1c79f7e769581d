/*
 * Builds each scene by hand for EngineLoop: Register maps scene names to builder methods, and
 * every builder starts with Begin, which empties the panels, buttons, labels and cards lists that
 * the command side reads and adds a camera. BuildLevel first makes the shared prefabs and sets the
 * chess flag, because UnitCard and UnitBody read unitController, damageIcon, unitEffect and chess,
 * then the decks, managers, board, HUD, buildings, starting units and hands. Make, AddLabel,
 * AddPanel and AddButton create objects and register them, Card and UnitCard fill the cards
 * dictionary by name, and SetField writes non-public fields through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, built from the game's own classes with every field a script reads set the way the
/// scene and asset files would set it. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A unit of a deck: its card and its prefab's settings.
    /// </summary>
    class UnitDef
    {
        /// <summary>
        /// name serves as prefab name, card name and key in cards; effect is the unit's effect
        /// string, and piece chooses the tag, data type and reach in chess levels.
        /// </summary>
        public string name, effect, piece, description;
        public int cost, attack, health;
        /// <summary>
        /// rush, onPlay, afterMove and everyTurn are copied one for one into the matching Unit
        /// flags by UnitCard.
        /// </summary>
        public bool rush, onPlay, afterMove, everyTurn;
        /// <summary>
        /// A prefab that UnitCard hands to the unit to spawn when it dies, so it must be built
        /// before the unit that names it.
        /// </summary>
        public GameObject spawnOnDeath;
    }

    // What the example shows and presses, and the card assets of the loaded scene.
    public static List<GameObject> panels = new List<GameObject>();
    public static List<Button> buttons = new List<Button>();
    public static List<Text> labels = new List<Text>();
    /// <summary>
    /// Keyed by card name; Card replaces an earlier entry with the same name, and Begin clears it
    /// for each scene.
    /// </summary>
    public static Dictionary<string, CardObject> cards = new Dictionary<string, CardObject>();

    /// <summary>
    /// Recreated by Begin for each scene and used for every sprite and image that needs one.
    /// </summary>
    static Sprite blank;
    static RuntimeAnimatorController unitController;
    static DamageIcon damageIcon;
    static GameObject unitEffect, spellEffect;
    /// <summary>
    /// Set at the start of BuildLevel, before any UnitCard call, because UnitCard reads it for
    /// tags, data types and reach.
    /// </summary>
    static bool chess;

    public static void Register()
    {
        EngineLoop.RegisterScene("Tutorial", BuildTutorial);
        EngineLoop.RegisterScene("LevelMap", BuildLevelMap);
        for (int i = 1; i <= 5; i++)
        {
            // The copy gives each lambda its own level number; capturing the loop variable itself
            // would hand every lambda its final value, 6. "Level3" thus calls BuildLevel(3).
            int level = i;
            EngineLoop.RegisterScene("Level" + level, () => BuildLevel(level));
        }
        EngineLoop.RegisterScene("WinScene", BuildWinScene);
    }

    static void Begin()
    {
        // Emptied so Show and press only see the scene being built.
        panels.Clear();
        buttons.Clear();
        labels.Clear();
        cards.Clear();
        blank = new Sprite();
        blank.name = "blank";
        GameObject camera = Make("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void BuildTutorial()
    {
        Begin();
        Tutorial tutorial = Make("Tutorial", null).AddComponent<Tutorial>();
        // The tutorial scene holds a single Play button that calls GoToMap.
        AddButton("Play", tutorial.gameObject, tutorial.GoToMap);
    }

    static void BuildLevelMap()
    {
        Begin();
        GameObject canvas = Make("LevelMapCanvas", null);
        canvas.AddComponent<LevelMapCanvas>();
        LevelManager manager = canvas.AddComponent<LevelManager>();
        for (int i = 1; i <= 5; i++)
        {
            // The button is made with no listener, because its LevelButtons must exist before
            // LoadLevel can be added.
            Button button = AddButton("Level" + i, canvas, null);
            LevelButtons levelButton = button.gameObject.AddComponent<LevelButtons>();
            levelButton.levelButton = button;
            levelButton.levelName = "Level" + i;
            button.onClick.AddListener(levelButton.LoadLevel);
            // Both manager lists are filled in the same order, so entry i pairs the button for
            // Level i+1 with the key "Level(i+1)Won".
            manager.levelButtons.Add(levelButton);
            manager.levelsWonStrings.Add("Level" + i + "Won");
        }
        // The reset panel starts hidden, as every panel does, and holds the confirm and cancel
        // buttons, while ResetProgress opens it from the canvas.
        manager.resetPanel = AddPanel("ResetPanel", canvas);
        AddButton("ConfirmReset", manager.resetPanel, manager.ResetProgress);
        AddButton("CancelReset", manager.resetPanel, manager.CloseResetPanel);
        AddButton("ResetProgress", canvas, manager.OpenResetPanel);
        AddButton("Quit", canvas, manager.QuitGame);
    }

    static void BuildWinScene()
    {
        Begin();
        GameObject canvas = Make("WinCanvas", null);
        LevelManager manager = canvas.AddComponent<LevelManager>();
        manager.resetPanel = AddPanel("ResetPanel", canvas);
        AddButton("BackToMap", canvas, manager.BackToLevelMap);
        // The rotating camera demo turns about the canvas, and a single firework particle is
        // spawned at (0, 3).
        CFX_Demo_RotateCamera rotating = Make("Fireworks", null, 0, 2).AddComponent<CFX_Demo_RotateCamera>();
        rotating.rotationCenter = canvas.transform;
        Object.Instantiate(Particle("Firework", true), new Vector3(0, 3, 0), Quaternion.identity);
    }

    static void BuildLevel(int level)
    {
        Begin();
        // Levels 2 and 5 are the chess levels, which also get movement type 2 and piece-shaped
        // units below.
        chess = level == 2 || level == 5;
        int obstacle = LayerMask.NameToLayer("Obstacle");

        // Shared assets: the unit animator, the damage icon and the card effects.
        unitController = UnitController();
        damageIcon = Make("DamageIcon", null).AddComponent<DamageIcon>();
        damageIcon.gameObject.AddComponent<SpriteRenderer>();
        damageIcon.lifetime = 1f;
        damageIcon.damageSprites = new Sprite[60];
        for (int i = 0; i < damageIcon.damageSprites.Length; i++)
        {
            damageIcon.damageSprites[i] = new Sprite();
            // Sprite i is named "damage" followed by i + 1, so the names count from 1.
            damageIcon.damageSprites[i].name = "damage " + (i + 1);
        }
        EngineLoop.MakePrefab(damageIcon.gameObject);
        unitEffect = Make("UnitCardEffect", null);
        unitEffect.AddComponent<UnitCardEffect>();
        // Each effect prefab carries both the player's and the computer's effect components, so
        // either side can use the same object.
        unitEffect.AddComponent<AIUnitCardEffect>();
        EngineLoop.MakePrefab(unitEffect);
        spellEffect = Make("SpellCardEffect", null);
        spellEffect.AddComponent<SpellCardEffect>();
        spellEffect.AddComponent<AISpellCardEffect>();
        EngineLoop.MakePrefab(spellEffect);

        // The red deck: six spells and the red units; the units spawned by effects come first.
        GameObject philosopher = UnitCard(true, new UnitDef { name = "Little Philosopher", piece = "Knight", cost = 1, attack = 1, health = 2 });
        GameObject spartan = UnitCard(true, new UnitDef { name = "Spartan", piece = "King", cost = 2, attack = 2, health = 3 });
        GameObject spartanClass = UnitCard(true, new UnitDef { name = "RedSpartanClass", effect = "RedSpartanClass", piece = "Rook", cost = 4, attack = 1, health = 4, everyTurn = true, description = "Spawns a Spartan ahead every second turn." });
        spartanClass.GetComponent<Unit>().spartanPrefab = spartan;
        // Six spells, then the two spawned units taken from the dictionary that UnitCard just
        // filled; the other red units are appended after they are made.
        List<CardObject> redDeck = new List<CardObject>
        {
            Card("Health Assignment", CardType.spell, 2, "+3 health to a unit.", spellEffect, CardTarget.enemyAndPlayerUnits),
            Card("Attack Assignment", CardType.spell, 2, "+2 attack to a unit.", spellEffect, CardTarget.enemyAndPlayerUnits),
            Card("Polymorphism", CardType.spell, 3, "An enemy unit becomes a 1/1 Piggy.", spellEffect, CardTarget.enemyUnits),
            Card("If", CardType.spell, 2, "Kills an enemy unit whose attack is over 4.", spellEffect, CardTarget.enemyUnits),
            Card("Spartan Class", CardType.spell, 4, "Spawns the Spartan Class on a clear tile.", spellEffect, CardTarget.globalSpell),
            Card("Garbage Collector", CardType.spell, 1, "Heals your building by 4.", spellEffect, CardTarget.globalSpell),
            cards["Little Philosopher"],
            cards["Spartan"],
        };
        // The Spartan Class unit takes the spell card instead of its own, and its own card leaves
        // the dictionary, so only the spell is found under that name.
        spartanClass.GetComponent<Unit>().unitCard = cards["Spartan Class"];
        cards.Remove("RedSpartanClass");
        // Only the unit with effect RedSoldier1 gets buffAttack, set inside UnitCard.
        UnitCard(true, new UnitDef { name = "Alexander The Great", effect = "RedSoldier1", piece = "King", cost = 3, attack = 3, health = 3, onPlay = true, description = "On play: +2 attack to a unit of yours." });
        UnitCard(true, new UnitDef { name = "Athena", effect = "RedSoldier2", piece = "Bishop", cost = 2, attack = 2, health = 2, onPlay = true, description = "On play: pulls the nearest unit ahead." });
        UnitCard(true, new UnitDef { name = "Hercules", effect = "RedSoldier3", piece = "Rook", cost = 4, attack = 4, health = 4, description = "On death: destroys the units ahead." });
        UnitCard(true, new UnitDef { name = "Medusa", effect = "RedSoldier4", piece = "Knight", cost = 3, attack = 2, health = 3, spawnOnDeath = philosopher, description = "On death: a Little Philosopher behind." });
        UnitCard(true, new UnitDef { name = "Red Soldier", effect = "RedSoldier5", piece = "Bishop", cost = 1, attack = 1, health = 2, rush = true, afterMove = true, description = "Rush. One extra move." });
        // Appended in this order after the spells and the two spawned units.
        foreach (string name in new[] { "Alexander The Great", "Athena", "Hercules", "Medusa", "Red Soldier" })
        {
            redDeck.Add(cards[name]);
        }

        // The blue deck: the blue units and the two buffs the computer plays.
        GameObject blueSoldier1 = UnitCard(false, new UnitDef { name = "Blue Soldier 1", effect = "BlueSoldier1", piece = "King", cost = 1, attack = 2, health = 2 });
        UnitCard(false, new UnitDef { name = "Blue Soldier 2", effect = "BlueSoldier2", piece = "Bishop", cost = 2, attack = 2, health = 2, onPlay = true, description = "On play: pulls the nearest unit below." });
        UnitCard(false, new UnitDef { name = "Blue Soldier 3", effect = "BlueSoldier3", piece = "Rook", cost = 4, attack = 5, health = 3, description = "On death: destroys the units below." });
        UnitCard(false, new UnitDef { name = "Blue Soldier 4", effect = "BlueSoldier4", piece = "Knight", cost = 3, attack = 2, health = 3, spawnOnDeath = blueSoldier1, description = "On death: a Blue Soldier 1 behind." });
        UnitCard(false, new UnitDef { name = "Blue Soldier 5", effect = "BlueSoldier5", piece = "Bishop", cost = 1, attack = 1, health = 2, rush = true, afterMove = true, description = "Rush. One extra move." });
        UnitCard(false, new UnitDef { name = "Blue Soldier 6", effect = "BlueSoldier6", piece = "Rook", cost = 3, attack = 1, health = 3, onPlay = true, description = "On play: stuns the units below for five turns." });
        List<CardObject> blueDeck = new List<CardObject>
        {
            Card("Blue Health Assignment", CardType.spell, 2, "+3 health to a unit.", spellEffect, CardTarget.playerUnits),
            Card("Blue Attack Assignment", CardType.spell, 2, "+2 attack to a unit.", spellEffect, CardTarget.playerUnits),
        };
        // The blue buffs are renamed after Card has run, so they stay in the dictionary and keep
        // their asset names under "Blue ..." while the displayed name matches the red cards.
        // Unlike the red ones, they target playerUnits.
        blueDeck[0].cardName = "Health Assignment";
        blueDeck[1].cardName = "Attack Assignment";
        // Adds Blue Soldier 1 to Blue Soldier 6 by their dictionary keys, after the two buffs.
        for (int i = 1; i <= 6; i++)
        {
            blueDeck.Add(cards["Blue Soldier " + i]);
        }
        // The Piggy is built as a blue unit but is not added to the deck; its card goes to the
        // GameManager below.
        GameObject piggy = UnitCard(false, new UnitDef { name = "Piggy", piece = "King", cost = 1, attack = 1, health = 1 });

        // The managers, all on the GameManager object, as the scripts look them up beside it.
        GameObject managers = Make("GameManager", null);
        GameManager gm = managers.AddComponent<GameManager>();
        CardSystemScript cardSystem = managers.AddComponent<CardSystemScript>();
        DebugCanvasScript debugCanvas = managers.AddComponent<DebugCanvasScript>();
        AICardSystemScript aiCardSystem = managers.AddComponent<AICardSystemScript>();
        AIDebugCanvasScript aiDebugCanvas = managers.AddComponent<AIDebugCanvasScript>();
        UnitAI unitAI = managers.AddComponent<UnitAI>();
        managers.AddComponent<UnitEffects>();
        managers.AddComponent<UnitAIEffects>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        ParticleManager particles = managers.AddComponent<ParticleManager>();
        AnimationManager animations = managers.AddComponent<AnimationManager>();
        managers.AddComponent<Weight>();
        managers.AddComponent<Minimax>();

        // Each sound effect gets its own child AudioSource; of all the sources, only the
        // background music plays on awake.
        audio.soundFX = new AudioSource[21];
        for (int i = 0; i < audio.soundFX.Length; i++)
        {
            audio.soundFX[i] = Make("SFX " + i, managers).AddComponent<AudioSource>();
        }
        audio.backgroundMusic = Make("BackgroundMusic", managers).AddComponent<AudioSource>();
        audio.backgroundMusic.playOnAwake = true;
        audio.defeatMusic = Make("DefeatMusic", managers).AddComponent<AudioSource>();
        audio.winMusic = Make("WinMusic", managers).AddComponent<AudioSource>();

        // Only the fireworks particle gets the firework settings, with a 2-second duration, a
        // random direction and a rotation; the others last 1 second.
        particles.fireworksParticle = Particle("Fireworks", true);
        particles.healBuffParticle = Particle("HealBuff", false);
        particles.healBuffParticle.AddComponent<CFX_Demo_Translate>().speed = 1f;
        particles.attackBuffParticle = Particle("AttackBuff", false);
        particles.attackBuffParticle.AddComponent<CFX_Demo_Translate>().speed = 1f;
        particles.ifParticle = Particle("If", false);
        particles.garbageCollectorParticle = Particle("GarbageCollector", false);
        particles.polymorphismParticle = Particle("Polymorphism", false);
        particles.onDeathParticle = Particle("OnDeath", false);
        particles.onDeathParticle.AddComponent<CFX_Demo_RandomDirectionTranslate>().speed = 1f;
        particles.onDestroyMinionParticle = Particle("OnDestroyMinion", false);
        particles.onDestroyMinionParticle.AddComponent<CFX_Demo_RandomDirectionTranslate>().speed = 1f;
        particles.philosopherDeathSpawnParticle = Particle("PhilosopherDeathSpawn", false);
        // GetComponent finds the component because Particle always adds CFX_AutoDestructShuriken.
        particles.philosopherDeathSpawnParticle.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        particles.attackParticle = Particle("Attack", false);
        particles.pullParticle = LoopedParticle("Pull");
        particles.stunParticle = LoopedParticle("Stun");
        // The GameManager and the particle manager share the same death particle prefab.
        gm.deathParticlePrefab = particles.onDeathParticle;

        animations.addTimeAttackEventAI = 0.3f;
        animations.addTimeAttackEventPlayer = 0.3f;
        animations.timeToWaitUntilMovingAfterAttack = 0.5f;
        animations.waitTimeForAIAfterDying = 0.3f;
        animations.waitTimeForPlayerAfterDying = 0.3f;

        // For level 3 these are "Level3", "Level3Won" and "Level4"; gameMode is the level number
        // itself.
        gm.currentLevel = "Level" + level;
        gm.currentLevelWon = "Level" + level + "Won";
        gm.nextLevel = "Level" + (level + 1);
        gm.gameMode = level;
        gm.movementType = chess ? 2 : 1;
        // The vertical limits match the tile rows, -3 to 3, which the board loop below creates.
        gm.mapMinY = -3;
        gm.mapMaxY = 3;
        gm.lifePoints = 20;
        gm.holdTime = 0.8f;
        gm.statsPanelShift = new Vector2(1.5f, 0);
        gm.piggyCard = cards["Piggy"];
        gm.polymorphismSprite = blank;
        gm.prefabSpartanClass = spartanClass;

        // The board: tiles on layer Tiles, behind the units on z.
        int tiles = LayerMask.NameToLayer("Tiles");
        GameObject board = Make("Board", null);
        for (int x = -3; x <= 3; x++)
        {
            for (int y = -3; y <= 3; y++)
            {
                GameObject tileObject = Make("Tile " + x + " " + y, board, x, y, 1);
                tileObject.layer = tiles;
                tileObject.AddComponent<Collider2D>();
                tileObject.AddComponent<SpriteRenderer>();
                Tile tile = tileObject.AddComponent<Tile>();
                tile.tileGraphics = new[] { blank };
                tile.normalTileSprite = blank;
                tile.highlightedSprite = blank;
                tile.obstacleLayer = LayerMask.GetMask("Obstacle");
                tile.tileAnimator = tileObject.AddComponent<Animator>();
                tile.childSpriteRenderer = Make("Highlight", tileObject, x, y, 1).AddComponent<SpriteRenderer>();
            }
        }
        // A 2 by 2 area at (5, 0) on the Spells layer, to the right of the board.
        GameObject spells = Make("Spells", null, 5, 0);
        spells.layer = LayerMask.NameToLayer("Spells");
        spells.AddComponent<Collider2D>().size = new Vector2(2, 2);

        // The HUD.
        GameObject canvas = Make("Canvas", null);
        gm.playerManaText = AddLabel("PlayerMana", canvas);
        gm.enemyManaText = AddLabel("EnemyMana", canvas);
        debugCanvas.deckText = AddLabel("Deck", canvas);
        debugCanvas.graveyardText = AddLabel("Graveyard", canvas);
        aiDebugCanvas.aiDeckText = AddLabel("AIDeck", canvas);
        aiDebugCanvas.aiGraveyardText = AddLabel("AIGraveyard", canvas);
        GameObject redBuildingPanel = AddPanel("RedBuildingPanel", canvas);
        GameObject blueBuildingPanel = AddPanel("BlueBuildingPanel", canvas);
        // Unlike the other panels, the two building panels are shown from the start.
        redBuildingPanel.SetActive(true);
        blueBuildingPanel.SetActive(true);
        gm.yourTurnImage = Make("YourTurn", canvas).AddComponent<Image>();
        gm.yourTurnAnimator = gm.yourTurnImage.gameObject.AddComponent<Animator>();
        gm.enemyTurnImage = Make("EnemyTurn", canvas).AddComponent<Image>();
        gm.enemyTurnAnimator = gm.enemyTurnImage.gameObject.AddComponent<Animator>();
        gm.selectedUnitSquare = Make("SelectedUnitSquare", null);
        gm.selectedUnitSquare.AddComponent<SpriteRenderer>();

        // The stats panel starts hidden and holds the five labels the GameManager fills for a
        // unit.
        gm.statsPanel = AddPanel("StatsPanel", canvas);
        gm.unitName = AddLabel("UnitName", gm.statsPanel);
        gm.unitType = AddLabel("UnitType", gm.statsPanel);
        gm.unitAttack = AddLabel("UnitAttack", gm.statsPanel);
        gm.unitHealth = AddLabel("UnitHealth", gm.statsPanel);
        gm.unitEffect = AddLabel("UnitEffect", gm.statsPanel);

        // The unit and spell previews each get their own panel of labels and images, held by the
        // card system.
        cardSystem.unitCardToDisplay = AddPanel("UnitCardToDisplay", canvas);
        cardSystem.unitManaCostText = AddLabel("UnitCardManaCost", cardSystem.unitCardToDisplay);
        cardSystem.unitNameText = AddLabel("UnitCardName", cardSystem.unitCardToDisplay);
        cardSystem.unitAttackText = AddLabel("UnitCardAttack", cardSystem.unitCardToDisplay);
        cardSystem.unitHealthText = AddLabel("UnitCardHealth", cardSystem.unitCardToDisplay);
        cardSystem.unitCardType = AddLabel("UnitCardType", cardSystem.unitCardToDisplay);
        cardSystem.unitDescriptionContainer = Make("UnitCardDescriptionBox", cardSystem.unitCardToDisplay);
        cardSystem.unitDescriptionText = AddLabel("UnitCardDescription", cardSystem.unitDescriptionContainer);
        cardSystem.unitCardImage = Make("UnitCardImage", cardSystem.unitCardToDisplay).AddComponent<Image>();
        cardSystem.unitArtworkImage = Make("UnitCardArtwork", cardSystem.unitCardToDisplay).AddComponent<Image>();
        cardSystem.spellCardToDisplay = AddPanel("SpellCardToDisplay", canvas);
        cardSystem.spellManaCostText = AddLabel("SpellCardManaCost", cardSystem.spellCardToDisplay);
        cardSystem.spellNameText = AddLabel("SpellCardName", cardSystem.spellCardToDisplay);
        cardSystem.spellDescriptionText = AddLabel("SpellCardDescription", cardSystem.spellCardToDisplay);
        cardSystem.spellCardType = AddLabel("SpellCardType", cardSystem.spellCardToDisplay);
        cardSystem.spellCardImage = Make("SpellCardImage", cardSystem.spellCardToDisplay).AddComponent<Image>();
        cardSystem.spellArtworkImage = Make("SpellCardArtwork", cardSystem.spellCardToDisplay).AddComponent<Image>();

        // The red victory panel offers the win scene or the map, and the blue one offers a retry
        // or the map.
        gm.redVictoryPanel = AddPanel("RedVictoryPanel", canvas);
        AddButton("WinScene", gm.redVictoryPanel, gm.LoadWinScene);
        AddButton("VictoryBackToMap", gm.redVictoryPanel, gm.BackToLevelMap);
        gm.blueVictoryPanel = AddPanel("BlueVictoryPanel", canvas);
        AddButton("TryAgain", gm.blueVictoryPanel, gm.RestartGame);
        AddButton("DefeatBackToMap", gm.blueVictoryPanel, gm.BackToLevelMap);
        gm.noMoreManaPanel = AddPanel("NoMoreManaPanel", canvas);
        gm.tutorialObject = AddPanel("TutorialPanel", canvas);
        AddButton("CloseTutorial", gm.tutorialObject, gm.TurnOffTutorial);
        gm.resetPanel = AddPanel("BackToMapPanel", canvas);
        AddButton("LeaveLevel", gm.resetPanel, gm.BackToLevelMap);
        AddButton("StayInLevel", gm.resetPanel, gm.CloseBackToMapPanel);
        // The end-turn and draw buttons are kept in fields as well, and Draw calls the card system
        // directly rather than the GameManager.
        gm.endTurnButton = AddButton("EndTurn", canvas, gm.EndTurn);
        gm.drawButton = AddButton("Draw", canvas, cardSystem.DrawFromDeck);
        AddButton("Tutorial", canvas, gm.ShowTutorial);
        AddButton("BackToMap", canvas, gm.OpenBackToMapPanel);
        AddButton("Restart", canvas, gm.RestartGame);

        // The two buildings, each alone in its container.
        GameObject redBuildingContainer = Make("RedBuildingContainer", null);
        GameObject blueBuildingContainer = Make("BlueBuildingContainer", null);
        gm.redBuildingContainer = redBuildingContainer;
        gm.blueBuildingContainer = blueBuildingContainer;
        gm.redBuilding = Building("RedBuilding", redBuildingContainer, -4, 1, AddLabel("RedBuildingHealth", redBuildingPanel), redBuildingPanel, blueBuildingPanel);
        gm.blueBuilding = Building("BlueBuilding", blueBuildingContainer, 4, 2, AddLabel("BlueBuildingHealth", blueBuildingPanel), redBuildingPanel, blueBuildingPanel);
        unitAI.redMainBuilding = gm.redBuilding.transform;

        // The two sides and their starting units.
        GameObject redPlayer = Make("RedPlayer", null);
        GameObject bluePlayer = Make("BluePlayer", null);
        gm.redUnitContainer = redPlayer;
        gm.blueUnitContainer = bluePlayer;
        // Outside chess levels each side starts with two identical units at x -1 and 1. In chess
        // levels red has a Spartan at (0, -3) and a Little Philosopher at (-2, -3), and blue has a
        // Blue Soldier 1 at (0, 3) and a Blue Soldier 5 at (2, 3).
        gm.redUnitsList.Add(Place(spartan, redPlayer, chess ? 0 : -1, -3));
        gm.redUnitsList.Add(Place(chess ? philosopher : spartan, redPlayer, chess ? -2 : 1, -3));
        gm.blueUnitsList.Add(Place(blueSoldier1, bluePlayer, chess ? 0 : -1, 3));
        gm.blueUnitsList.Add(Place(chess ? cards["Blue Soldier 5"].unitPrefab : blueSoldier1, bluePlayer, chess ? 2 : 1, 3));
        // The unit AI and the computer's card system get the same blue unit instances that the
        // GameManager lists.
        unitAI.blueUnits.AddRange(gm.blueUnitsList);
        aiCardSystem.blueUnits.AddRange(gm.blueUnitsList);

        // The hands, their card templates and the decks.
        GameObject playerHand = Make("PlayerHand", canvas, 0, -6);
        PlayerCardUsageSystem playerCardUsage = playerHand.AddComponent<PlayerCardUsageSystem>();
        // The usage system's private playerHand field is pointed at a PlayerHandZone on the same
        // object through reflection.
        SetField(playerCardUsage, "playerHand", playerHand.AddComponent<PlayerHandZone>());
        gm.handContainer = playerHand;
        cardSystem.playerHandUI = playerHand.transform;
        cardSystem.unitCard = CardTemplate("UnitCard", true, true);
        cardSystem.spellCard = CardTemplate("SpellCard", false, true);
        cardSystem.fatigueDamage = 1;
        // The deck list is held in a non-public field, so it is set through reflection with a
        // fresh DeckListObject.
        SetField(cardSystem, "deckList", Deck(redDeck));
        // The computer's hand sits opposite the player's, at y 6.
        GameObject aiHand = Make("AIHand", canvas, 0, 6);
        aiCardSystem.aiCardUsageSystem = aiHand.AddComponent<AICardUsageSystem>();
        aiCardSystem.aiHandUI = aiHand.transform;
        aiCardSystem.unitCard = CardTemplate("AIUnitCard", true, false);
        aiCardSystem.spellCard = CardTemplate("AISpellCard", false, false);
        aiCardSystem.fatigueDamage = 1;
        SetField(aiCardSystem, "deckList", Deck(blueDeck));
    }

    /// <summary>
    /// The object is parented first and then given its position, so x, y and z are world
    /// coordinates, not local ones.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent.transform);
        }
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    static Text AddLabel(string name, GameObject parent)
    {
        // Registered so that Show prints it whenever it is active.
        Text label = Make(name, parent).AddComponent<Text>();
        labels.Add(label);
        return label;
    }

    static GameObject AddPanel(string name, GameObject parent)
    {
        GameObject panel = Make(name, parent);
        // Every panel starts inactive, fades over 0.5 seconds through TransitionOpacity, and has a
        // background image child; registration lets Show list it as open.
        panel.SetActive(false);
        panel.AddComponent<TransitionOpacity>().overTime = 0.5f;
        Make(name + "Background", panel).AddComponent<Image>().sprite = blank;
        panels.Add(panel);
        return panel;
    }

    static Button AddButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.gameObject.AddComponent<Image>().sprite = blank;
        // A null listener is allowed for buttons whose listener is added later, as the level
        // buttons do.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        // Registration is what makes a button reachable by press and listed by Show.
        buttons.Add(button);
        return button;
    }

    static void SetField(object target, string field, object value)
    {
        // Only non-public instance fields are found; if the name does not match, GetField returns
        // null and SetValue throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static DeckListObject Deck(List<CardObject> deck)
    {
        DeckListObject deckList = ScriptableObject.CreateInstance<DeckListObject>();
        SetField(deckList, "deck", deck);
        return deckList;
    }

    static CardObject Card(string name, CardType type, int cost, string description, GameObject effect, CardTarget target)
    {
        CardObject card = ScriptableObject.CreateInstance<CardObject>();
        // The asset name and the card name start out equal; the blue buffs later change only
        // cardName.
        card.name = name;
        card.cardName = name;
        card.cardType = type;
        card.manaCost = cost;
        card.description = description;
        card.cardEffect = effect;
        card.cardTarget = target;
        card.cardImage = blank;
        card.artwork = blank;
        // A card with the same name as an earlier one replaces it in the dictionary.
        cards[name] = card;
        return card;
    }

    /// <summary>
    /// A unit's card and prefab.
    /// </summary>
    static GameObject UnitCard(bool red, UnitDef def)
    {
        GameObject prefab = Make(def.name, null);
        // The tag is Red or Blue followed by the piece in chess levels and by Unit otherwise, so a
        // red Knight is tagged RedKnight in a chess level and RedUnit elsewhere.
        Unit unit = UnitBody(prefab, (red ? "Red" : "Blue") + (chess ? def.piece : "Unit"));
        unit.animatorUnit.runtimeAnimatorController = unitController;
        unit.unitName = def.name;
        unit.unitDataType = chess ? def.piece : "Soldier";
        unit.unitEffect = def.effect ?? "";
        unit.health = def.health;
        unit.attackDamage = def.attack;
        unit.playerNumber = red ? 1 : 2;
        unit.moveSpeed = 4f;
        // Outside chess every unit reaches 2; in chess a Bishop reaches 4, a Knight 3 and anything
        // else 2. The same number serves as tile speed, attack range and the card's movement.
        int reach = !chess ? 2 : def.piece == "Bishop" ? 4 : def.piece == "Knight" ? 3 : 2;
        unit.tileSpeed = reach;
        unit.attackRange = reach;
        unit.hasRush = def.rush;
        unit.buffAttack = def.effect == "RedSoldier1";
        unit.playEffectOnPlay = def.onPlay;
        unit.playEffectAfterMoveOrAttack = def.afterMove;
        unit.playEffectEveryTurn = def.everyTurn;
        unit.prefabUnitSpawnOnDeath = def.spawnOnDeath;
        EngineLoop.MakePrefab(prefab);

        // Unit cards use the shared unit effect prefab and the globalSpell target, and a missing
        // description becomes an empty string.
        CardObject card = Card(def.name, CardType.unit, def.cost, def.description ?? "", unitEffect, CardTarget.globalSpell);
        card.attack = def.attack;
        card.health = def.health;
        card.movement = unit.tileSpeed;
        card.unitPrefab = prefab;
        // The unit and its card point at each other, and the Spartan Class later has this link
        // replaced.
        unit.unitCard = card;
        return prefab;
    }

    static Unit Place(GameObject prefab, GameObject side, float x, float y)
    {
        // Instantiated at a world position, then parented under its side's container.
        GameObject unit = Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        unit.transform.parent = side.transform;
        return unit.GetComponent<Unit>();
    }

    /// <summary>
    /// What units and buildings share: layer Obstacle, a collider, the weapon icon as child 0, the
    /// sprite as child 1, the labels and the animator.
    /// </summary>
    static Unit UnitBody(GameObject body, string tag)
    {
        body.tag = tag;
        // The layer uses the layer index while obstacleLayer below is a bit mask; both name the
        // same Obstacle layer.
        body.layer = LayerMask.NameToLayer("Obstacle");
        body.AddComponent<Collider2D>();
        Unit unit = body.AddComponent<Unit>();
        unit.weaponIcon = Make("WeaponIcon", body);
        unit.weaponIcon.SetActive(false);
        Make("Sprite", body).AddComponent<SpriteRenderer>().sprite = blank;
        unit.healthText = Make("Health", body).AddComponent<Text>();
        unit.attackText = Make("Attack", body).AddComponent<Text>();
        unit.animatorUnit = body.AddComponent<Animator>();
        // Every unit and building shares the single damage icon prefab made at the start of
        // BuildLevel.
        unit.damageIcon = damageIcon;
        unit.obstacleLayer = LayerMask.GetMask("Obstacle");
        return unit;
    }

    static Unit Building(string tag, GameObject container, float y, int playerNumber, Text healthLabel, GameObject redPanel, GameObject bluePanel)
    {
        // A building is placed at x 0 and given the same body as a unit, with a Building script
        // beside it; isBuilding is set on both components.
        GameObject building = Make(tag, container, 0, y);
        Unit unit = UnitBody(building, tag);
        unit.isBuilding = true;
        unit.playerNumber = playerNumber;
        unit.unitName = tag;
        unit.unitDataType = "Building";
        unit.unitEffect = "";
        Building script = building.AddComponent<Building>();
        script.isBuilding = true;
        script.buildingHealth = healthLabel;
        script.RedBuildingPanel = redPanel;
        script.BlueBuildingPanel = bluePanel;
        return unit;
    }

    /// <summary>
    /// A card in a hand: CardDisplay with DraggableCard for the player, with AIUseableCard for the
    /// computer; the spell template has no attack and health labels.
    /// </summary>
    static GameObject CardTemplate(string name, bool unitCard, bool player)
    {
        GameObject card = Make(name, null);
        CardDisplay display = card.AddComponent<CardDisplay>();
        display.manaCostText = Make("ManaCost", card).AddComponent<Text>();
        display.nameText = Make("Name", card).AddComponent<Text>();
        display.descriptionText = Make("Description", card).AddComponent<Text>();
        display.cardImage = Make("CardImage", card).AddComponent<Image>();
        display.artworkImage = Make("Artwork", card).AddComponent<Image>();
        if (unitCard)
        {
            display.attackText = Make("Attack", card).AddComponent<Text>();
            display.healthText = Make("Health", card).AddComponent<Text>();
        }
        if (player)
        {
            // Player cards can be dragged and hovered and have a 1.2 by 1.6 collider on the UI
            // layer; the computer's cards get AIUseableCard and a CanvasGroup instead.
            card.AddComponent<DraggableCard>();
            card.AddComponent<HoverEffect>().hoverAmount = 0.2f;
            card.AddComponent<Collider2D>().size = new Vector2(1.2f, 1.6f);
            card.layer = LayerMask.NameToLayer("UI");
        }
        else
        {
            card.AddComponent<AIUseableCard>();
            card.AddComponent<CanvasGroup>();
        }
        EngineLoop.MakePrefab(card);
        return card;
    }

    static GameObject Particle(string name, bool firework)
    {
        GameObject particle = Make(name, null);
        // Fireworks last 2 seconds and other particles 1; both kinds destroy themselves
        // automatically and run SimulateParticles.
        particle.AddComponent<ParticleSystem>().duration = firework ? 2f : 1f;
        particle.AddComponent<CFX_AutoDestructShuriken>();
        particle.AddComponent<SimulateParticles>();
        if (firework)
        {
            particle.AddComponent<CFX_Demo_RandomDir>();
            particle.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
        }
        EngineLoop.MakePrefab(particle);
        return particle;
    }

    static GameObject LoopedParticle(string name)
    {
        GameObject particle = Make(name, null);
        // Looping effects run until CFX_AutoStopLoopedEffect stops them after 0.8 seconds.
        particle.AddComponent<ParticleSystem>().loop = true;
        particle.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 0.8f;
        particle.AddComponent<CFX_AutoDestructShuriken>();
        EngineLoop.MakePrefab(particle);
        return particle;
    }

    /// <summary>
    /// The units' animator: the attack clips at the indices the scripts read (1 front, 3 computer
    /// front, 4 and 5 the sides), attack states that let units be selected again when they end,
    /// and a death state that marks the unit dead and destroys it.
    /// </summary>
    static RuntimeAnimatorController UnitController()
    {
        string[] clipNames = { "Idle", "AttackFront", "Death", "AIAttackFront", "AttackSideA", "AttackSideB" };
        AnimationClip[] clips = new AnimationClip[clipNames.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AnimationClip();
            clips[i].name = clipNames[i];
            // All six clips last 0.6 seconds, and the death clip's DestroyUnit event fires at 0.5.
            clips[i].length = 0.6f;
        }
        clips[2].AddEvent(new AnimationEvent { functionName = "DestroyUnit", time = 0.5f });
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        controller.animationClips = clips;
        CanBeSelected canBeSelected = ScriptableObject.CreateInstance<CanBeSelected>();
        // The computer's side states use the side clips in reverse, with its FrontRight on clip 4
        // and FrontLeft on clip 5, where the player's FrontLeft uses clip 4. One CanBeSelected
        // instance is shared by all six attack states.
        controller.AddState("AttackFront", "AttackFront", clips[1], canBeSelected);
        controller.AddState("AttackFrontLeft", "AttackFrontLeft", clips[4], canBeSelected);
        controller.AddState("AttackFrontRight", "AttackFrontRight", clips[5], canBeSelected);
        controller.AddState("AIAttackFront", "AIAttackFront", clips[3], canBeSelected);
        controller.AddState("AIAttackFrontRight", "AIAttackFrontRight", clips[4], canBeSelected);
        controller.AddState("AIAttackFrontLeft", "AIAttackFrontLeft", clips[5], canBeSelected);
        controller.AddState("Death", "Death", clips[2], ScriptableObject.CreateInstance<DeathState>());
        return controller;
    }
}
