/*
 * Runs one battle scene as a singleton that holds each side's mana, unit lists, the selected and
 * viewed unit, and the tile-highlighting helpers used by cards and spells. Each frame Update
 * checks the win and loss conditions for the current game mode, freezes time and shows a result
 * panel, and stores level unlocks in PlayerPrefs. It then drives the AI: UnitAI's move coroutine
 * starts once AICardSystemScript reports a thrown card, and EndTurn is called when both report
 * done. EndTurn flips playerTurn, refills the incoming side's mana, prunes destroyed units from
 * shared lists and clears per-unit turn flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// These enum values are stored as ints in playerTurn, movementType and gameMode, and every
    /// comparison casts the enum to int.
    /// </summary>
    public enum PlayerTurn{firstPlayer = 1, secondPlayer = 2};
    public enum MovementType{mainMovement = 1, diverseMovement = 2};
    /// <summary>
    /// gameMode selects which extra end checks Update runs. AllUnitsDieWin and AllUnitsMoveAndDie
    /// compare unit container child counts, and GuardBuilding compares building container child
    /// counts; building health is checked in every mode.
    /// </summary>
    public enum GameMode
    {
        KingDieWin = 1,
        AllUnitsMove = 2,
        AllUnitsDieWin = 3,
        AllUnitsMoveAndDie = 4,
        GuardBuilding = 5
    };
    [Space]
    public int currentTurn = 1;
    /// <summary>
    /// Refilled to playerMaxMana when the turn passes back to the first player; the text only
    /// changes when UpdatePlayerManaPanel is called.
    /// </summary>
    public int playerMana = 10;
    private int playerMaxMana = 10;
    /// <summary>
    /// Refilled to aiMaxMana when the first player ends the turn.
    /// </summary>
    public int aiMana = 10;
    private int aiMaxMana = 10;
    [Header("For Unit Effects")]
    public List<Unit> redUnitsList = new List<Unit>();
    public List<Unit> blueUnitsList = new List<Unit>();
    [Header("Unit GameObjects")]
    public List<Unit> spartanClasses = new List<Unit>();

    /// <summary>
    /// Set in Awake, so other scripts can read it from their Start onward.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Stops the AI coroutine from starting more than once per AI turn. It is false after the
    /// player ends the turn, and true once the AI starts, the timer expires or the turn returns to
    /// the player.
    /// </summary>
    public bool didAIPlay;
    /// <summary>
    /// True from the player's EndTurn until the turn returns or the timer fires; together with
    /// didAIPlay it gates StartTimer.
    /// </summary>
    public bool aiTurn;
    [Header("For Animation")]
    public bool canUnitsBeSelected = true;
    public Unit selectedUnit;
    public int movementType = (int) MovementType.mainMovement;
    public int playerTurn = (int) PlayerTurn.firstPlayer;
    public int gameMode = (int) GameMode.KingDieWin;
    /// <summary>
    /// mapMinY is the lowest row's y. CheckTilesAndHighlight uses it both as the starting maximum
    /// and as the sign that no living red unit was found.
    /// </summary>
    public float mapMaxY;
    public float mapMinY;
    [Space]
    [Header("Building LifePoints")]
    public int lifePoints;
    public bool isVictory;

    [Space, Header("Particles")]
    public GameObject deathParticlePrefab;

    [Header("For Targeting For Unit Effects")]
    public bool isUnitTargeting;
    public Unit unitCurrentlyUsingEffect;

    public Text playerManaText;
    public Text enemyManaText;

    [Space]
    public Unit blueBuilding;
    public Unit redBuilding;
    private Unit unit;
    [Space]
    public GameObject selectedUnitSquare;
    [Space]
    public GameObject statsPanel;
    /// <summary>
    /// A world-space offset added to the viewed unit's position to place the stats panel.
    /// </summary>
    public Vector2 statsPanelShift;
    public Unit viewedUnit;
    public Button endTurnButton;
    public Button drawButton;
    public GameObject handContainer;

    [Space]
    public Text unitName;
    public Text unitType;
    public Text unitAttack;
    public Text unitHealth;
    public Text unitEffect;

    [Space]
    public GameObject redVictoryPanel;
    public GameObject blueVictoryPanel;
    public GameObject redUnitContainer;
    public GameObject blueUnitContainer;
    public GameObject redBuildingContainer;
    public GameObject blueBuildingContainer;

    [Space]
    [Header("Hold za unita")]
    public float holdTime;

    [Header("For NoMoreMana Panel")]
    public GameObject noMoreManaPanel;

    [Header("Your And Enemy Turn Panels")]
    public Image yourTurnImage;
    public Image enemyTurnImage;
    public Animator yourTurnAnimator;
    public Animator enemyTurnAnimator;
    public CardObject piggyCard;

    [Header("For Spell Effects")]
    public GameObject prefabSpartanClass;
    public Sprite polymorphismSprite;

    [Header("For Level Unlocking")]
    public string currentLevel;
    [Tooltip("Use a string from current level (Level1, Level2, etc) and add 'Won' at the end (example 'Level1Won')")]
    public string currentLevelWon;
    /// <summary>
    /// The PlayerPrefs key set to 1 on victory, which LevelButtons reads to enable that level's
    /// button.
    /// </summary>
    public string nextLevel;

    /// <summary>
    /// Each Spartan class unit overwrites this in CheckInFrontOfSpartanClass, so the last non-null
    /// entry decides it.
    /// </summary>
    public bool availableToSpawnThisTurn;

    [Header("Time Counter")]
    public float secondsCount;

    [Header("For Tutorial")]
    public GameObject tutorialObject;

    [Header("For Particles")]
    public bool playFireworks;

    [Header("Reset Panel")]
    public GameObject resetPanel;

    private void Awake()
    {
        // Time.timeScale survives scene loads, and the result, tutorial and menu panels leave it
        // at 0. Resetting it here keeps a reloaded scene from starting frozen.
        Time.timeScale = 1;
        instance = this;       
    }

    private void Start()
    {
        selectedUnitSquare.SetActive(false);
        // Requires at least one Unit in the scene at start, because the result is dereferenced
        // directly.
        unit = FindObjectOfType<Unit>().GetComponent<Unit>();
        // Overrides whatever health the building Unit components were given in the scene.
        redBuilding.health = lifePoints;
        blueBuilding.health = lifePoints;
        UnitsPanel.UpdateUnitStatsPanel();
        UpdatePlayerManaPanel();
        UpdateAIManaPanel();
    }

    private void Update()
    {
        // Runs the AI timeout first, so a timeout in this frame is handled by the completion check
        // at the end of the same Update.
        StartTimer();

        // A destroyed blue building means the red (player) side has won.
        if(blueBuilding.health <= 0f)
        {
            // timeScale is still 1 only on the first frame of victory, because this block sets it
            // to 0. The sound and fireworks therefore play once, while Update keeps showing the
            // panel every frame. Five calls spawn 25 firework objects, five at each of five fixed
            // positions.
            if (Time.timeScale == 1)
            {
                AudioManager.instance.PlayVictory();
                PlayFireworks();
                PlayFireworks();
                PlayFireworks();
                PlayFireworks();
                PlayFireworks();
            }
            redVictoryPanel.SetActive(true);
            enemyTurnImage.enabled = false;
            yourTurnImage.enabled = false;
            // The level named "Level5" writes no unlock keys.
            if(currentLevel != "Level5")
            {
                // nextLevel and currentLevelWon are set to 1 when the won key is missing or 0;
                // once it is 1 nothing more is written.
                if (PlayerPrefs.HasKey(currentLevelWon))
                {
                    if (PlayerPrefs.GetInt(currentLevelWon) == 0)
                    {
                        PlayerPrefs.SetInt(nextLevel, 1);
                        PlayerPrefs.SetInt(currentLevelWon, 1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(nextLevel, 1);
                    PlayerPrefs.SetInt(currentLevelWon, 1);
                }

            }
            
            Time.timeScale = 0;
        }

        // A destroyed red building means the blue (AI) side has won. If both buildings reach 0 in
        // the same frame, both panels are shown.
        if (redBuilding.health <= 0f)
        {
            if (Time.timeScale == 1)
            {
                AudioManager.instance.PlayDefeat();
            }
            blueVictoryPanel.SetActive(true);
            enemyTurnImage.enabled = false;
            yourTurnImage.enabled = false;
            // On defeat, nextLevel is set to 0 only while currentLevelWon is missing or 0, so a
            // level won earlier keeps its successor unlocked.
            if (currentLevel != "Level5")
            {
                if (PlayerPrefs.HasKey(currentLevelWon))
                {
                    if (PlayerPrefs.GetInt(currentLevelWon) == 0)
                    {
                        PlayerPrefs.SetInt(nextLevel, 0);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(nextLevel, 0);
                }
            }
                
            
            Time.timeScale = 0;
        }

        // Space ends the turn only during the player's turn and while time runs, so it does
        // nothing behind a pause panel or after a result.
        if (Input.GetKeyDown(KeyCode.Space) && playerTurn == (int) PlayerTurn.firstPlayer && Time.timeScale == 1)
        {
            EndTurn();
        }

        // The selection square is shown and moved onto the selected unit every frame, and hidden
        // when there is none.
        if(selectedUnit != null)
        {
            selectedUnitSquare.SetActive(true);
            selectedUnitSquare.transform.position = selectedUnit.transform.position;
        }
        else
        {
            selectedUnitSquare.SetActive(false);
        }

        // In these modes, an empty unit container on either side ends the match for the other
        // side. Unlike the building checks, these paths play no sound and write no PlayerPrefs.
        if(gameMode == (int) GameMode.AllUnitsDieWin || gameMode == (int) GameMode.AllUnitsMoveAndDie)
        {
            if(redUnitContainer.transform.childCount <= 0)
            {
                blueVictoryPanel.SetActive(true);
                Time.timeScale = 0;
            }
        }

        if (gameMode == (int) GameMode.AllUnitsDieWin || gameMode == (int) GameMode.AllUnitsMoveAndDie)
        {
            if (blueUnitContainer.transform.childCount <= 0)
            {
                redVictoryPanel.SetActive(true);
                Time.timeScale = 0;
            }
        }

        // In GuardBuilding, losing every child of a side's building container ends the match in
        // favour of the other side.
        if(gameMode == (int) GameMode.GuardBuilding && redBuildingContainer.transform.childCount <= 0)
        {
            blueVictoryPanel.SetActive(true);
            Time.timeScale = 0;
        }

        if (gameMode == (int) GameMode.GuardBuilding && blueBuildingContainer.transform.childCount <= 0)
        {
            redVictoryPanel.SetActive(true);
            Time.timeScale = 0;
        }

        // First AI step: once the AI card is thrown during the second player's turn, start
        // UnitAI's move coroutine. Setting didAIPlay stops it from starting again on later frames.
        if (playerTurn == (int) PlayerTurn.secondPlayer && !didAIPlay && AICardSystemScript.instance.aiCardThrown)
        {
            StartCoroutine(UnitAI.instance.MoveOrAttackAI());
            didAIPlay = true;
        }

        // Second AI step: when both the move and card flags are true, end the AI turn and clear
        // both flags so this runs once. StartTimer sets both flags to force this path.
        if(UnitAI.instance.isAIMoveFinished == true && AICardSystemScript.instance.aiCardThrown == true)
        {
            EndTurn();
            UnitAI.instance.isAIMoveFinished = false;
            AICardSystemScript.instance.aiCardThrown = false;
        }
    }

    /// <summary>
    /// The branch taken depends on playerTurn at the time of the call. Both branches increment
    /// currentTurn and prune null units from this class's and the AI scripts' lists. Afterwards the
    /// selection is cleared, all tiles are reset and every unit's turn flags are cleared.
    /// </summary>
    public void EndTurn()
    {

        // Player to AI: refills AI mana, resets the AI's draw and card-use flags, and disables the
        // end-turn button, the draw button and every DraggableCard. Setting didAIPlay to false
        // lets Update start the AI once its card is thrown.
        if(playerTurn == (int)PlayerTurn.firstPlayer)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.endTurnSound);

            enemyTurnAnimator.SetTrigger("showEnemyTurn");
            playerTurn = (int)PlayerTurn.secondPlayer;
            endTurnButton.interactable = false;
            CardSystemScript.instance.didPlayerDrawCard = false;
            aiTurn = true;
            currentTurn++;
            RemoveUnitsMissingsFromList(redUnitsList);
            RemoveUnitsMissingsFromList(blueUnitsList);
            UnitAI.instance.RemoveMissingsFromList();
            RemoveUnitsMissingsFromList(AICardSystemScript.instance.blueUnits);
            aiMana = aiMaxMana;
            UpdateAIManaPanel();
            UnitAI.instance.RemoveMissingsFromList();
            UnitAI.instance.ResetSelectedBlueUnits();
            AICardSystemScript.instance.didDraw = false;
            AICardSystemScript.instance.RemoveMissingsFromList();
            AICardSystemScript.instance.aiUsedCard = false;
            didAIPlay = false;
            drawButton.interactable = false;
            DraggableCard[] playerCards = FindObjectsOfType<DraggableCard>();
            foreach(DraggableCard playerCard in playerCards)
            {
                playerCard.enabled = false;
            }
        }
        else if (playerTurn == (int)PlayerTurn.secondPlayer)
        {
            AudioManager.instance.PlaySFX(AudioManager.instance.endTurnSound);

            yourTurnAnimator.SetTrigger("showPlayerTurn");
            playerTurn = (int) PlayerTurn.firstPlayer;
            endTurnButton.interactable = true;
            playerMana = playerMaxMana;
            UpdatePlayerManaPanel();
            currentTurn++;
            RemoveUnitsMissingsFromList(redUnitsList);
            RemoveUnitsMissingsFromList(blueUnitsList);
            UnitAI.instance.RemoveMissingsFromList();
            RemoveUnitsMissingsFromList(AICardSystemScript.instance.blueUnits);
            UnitAI.instance.RemoveMissingsFromList();
            UnitAI.instance.AddDeathSpawnedUnitsToTheList();
            AICardSystemScript.instance.RemoveMissingsFromList();
            AICardSystemScript.instance.selectedCardObject = null;
            didAIPlay = true;
            secondsCount = 0;
            aiTurn = false;
            drawButton.interactable = true;
            DraggableCard[] playerCards = FindObjectsOfType<DraggableCard>();
            foreach (DraggableCard playerCard in playerCards)
            {
                playerCard.enabled = true;
            }
            // Runs after currentTurn has been incremented, so a Spartan class unit's
            // turnToSpawnUnit records the new turn number.
            CheckInFrontOfSpartanClass();
        }

        if(selectedUnit != null)
        {
            selectedUnit.selected = false;
            selectedUnit = null;
        }

        Tile.ResetTiles();

        // Clears the flags on every Unit in the scene, from both sides, not only the side whose
        // turn starts.
        Unit[] allUnits = FindObjectsOfType<Unit>();

        foreach(Unit unit in allUnits)
        {
            unit.hasMoved = false;
            unit.weaponIcon.SetActive(false);
            unit.hasAttacked = false;
            unit.selected = false;
        }
    }

    /// <summary>
    /// Shows the panel beside the given unit, which becomes the viewed unit.
    /// </summary>
    public void ToggleStatsPanel(Unit unit)
    {
        // A null unit leaves the panel and viewedUnit unchanged. This method only shows the panel;
        // RemoveFullUnitPanel hides it.
        if(unit != null)
        {
            viewedUnit = unit;
            statsPanel.SetActive(true);
            statsPanel.transform.position = (Vector2) viewedUnit.transform.position + statsPanelShift;
            UpdateFullUnitPanel();
        }
        
    }

    /// <summary>
    /// The texts are snapshots, so call this again after the viewed unit's attack or health
    /// changes.
    /// </summary>
    public void UpdateFullUnitPanel()
    {
        if(viewedUnit != null)
        {
            unitName.text = viewedUnit.unitName;
            unitType.text = "Type: " + viewedUnit.unitDataType;
            unitAttack.text = "Attack: " + viewedUnit.attackDamage.ToString();
            unitHealth.text = "Health: " + viewedUnit.health.ToString();
            unitEffect.text = "Effect: " + viewedUnit.unitEffect;
        }        
    }

    /// <summary>
    /// unit must be non-null, because Equals is called on it. The panel is hidden only when this
    /// unit is the one being viewed.
    /// </summary>
    public void RemoveFullUnitPanel(Unit unit)
    {
        if(unit.Equals(viewedUnit))
        {
            statsPanel.SetActive(false);
            viewedUnit = null;
        }
    }

    public void UpdatePlayerManaPanel()
    {
        // For example, mana 7 of 10 shows as "MANA" on one line and "7 / 10" below it.
        playerManaText.text = "MANA\n" + playerMana + " / " + playerMaxMana;
    }

    public void UpdateAIManaPanel()
    {
        enemyManaText.text = "MANA\n" + aiMana + " / " + aiMaxMana;
    }
    public void RestartGame()
    {
        // Reloads the current scene by build index; Awake then sets timeScale back to 1.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BackToLevelMap()
    {
        SceneManager.LoadScene("LevelMap");
    }

    public void LoadWinScene()
    {
        SceneManager.LoadScene("WinScene");
    }

    /// <summary>
    /// Iterates backward so RemoveAt does not shift entries not yet visited. Unity's == treats
    /// destroyed units as null, so they are removed too.
    /// </summary>
    public void RemoveUnitsMissingsFromList(List<Unit> unitList)
    {
        for(int i = unitList.Count - 1; i > -1; i--)
        {
            if(unitList[i] == null)
            {
                unitList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Spawn area: takes the highest y of any living red unit and highlights every clear tile
    /// strictly below it. If there is none, only clear tiles on the mapMinY row are highlighted.
    /// Example: mapMinY -3 and red units at -3 and -1 give currentMaxY -1, so rows -3 and -2
    /// qualify.
    /// </summary>
    public void CheckTilesAndHighlight()
    {
        float maxY;
        float currentMaxY = mapMinY;
        
        foreach(Unit redUnit in redUnitsList)
        {
            if (redUnit != null)
            {
                if (!redUnit.isDead)
                {
                    maxY = redUnit.transform.position.y;
                    if (maxY >= currentMaxY)
                    {
                        currentMaxY = maxY;
                    }
                }
            }
        }

        Tile[] allTiles = FindObjectsOfType<Tile>();

        foreach(Tile tile in allTiles)
        {
            // A red unit standing only on the bottom row leaves currentMaxY equal to mapMinY, so
            // the bottom-row fallback is used.
            if(currentMaxY != mapMinY)
            {
                if (tile.transform.position.y < currentMaxY)
                {
                    if (tile.IsClear())
                    {
                        tile.HighlightTilesWhereToSpawn();
                    }
                }
            }
            else
            {
                if(tile.transform.position.y == mapMinY)
                {
                    if (tile.IsClear())
                    {
                        tile.HighlightTilesWhereToSpawn();
                    }
                }
            }           
        }
    }

    /// <summary>
    /// Finds each red unit's tile with a point overlap on the "Tiles" layer. Units flagged isDead
    /// are included here, unlike in the combined variant.
    /// </summary>
    public void CheckTilesAndHighlightForSpellCardTargetPlayerUnits()
    {
        foreach(Unit unit in redUnitsList)
        {
            if (unit != null)
            {
                Collider2D tile = null;
                tile = Physics2D.OverlapPoint(unit.transform.position, LayerMask.GetMask("Tiles"));
                if (tile != null)
                {
                    tile.GetComponent<Tile>().HighlightTilesWithUnits();

                }
            }
        }
    }

    /// <summary>
    /// The same lookup for blue units, also without an isDead filter.
    /// </summary>
    public void CheckTilesAndHighlightForSpellCardTargetEnemyUnits()
    {
        foreach (Unit unit in blueUnitsList)
        {
            if (unit != null)
            {
                Collider2D tile = null;
                tile = Physics2D.OverlapPoint(unit.transform.position, LayerMask.GetMask("Tiles"));
                if (tile != null)
                {
                    tile.GetComponent<Tile>().HighlightTilesWithUnits();

                }
            }
        }
    }

    /// <summary>
    /// Highlights tiles under both sides' units, skipping units flagged isDead.
    /// </summary>
    public void CheckTilesAndHighlightForSpellCardTargetEnemyAndPlayerUnits()
    {
        foreach (Unit unit in redUnitsList)
        {
            if (unit != null)
            {
                if (!unit.isDead)
                {
                    Collider2D tile = null;
                    tile = Physics2D.OverlapPoint(unit.transform.position, LayerMask.GetMask("Tiles"));
                    if (tile != null)
                    {
                        tile.GetComponent<Tile>().HighlightTilesWithUnits();

                    }
                }                
            }
        }

        foreach (Unit unit in blueUnitsList)
        {
            if (unit != null)
            {
                if (!unit.isDead)
                {
                    Collider2D tile = null;
                    tile = Physics2D.OverlapPoint(unit.transform.position, LayerMask.GetMask("Tiles"));
                    if (tile != null)
                    {
                        tile.GetComponent<Tile>().HighlightTilesWithUnits();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Highlights clear tiles only on the row at y -2. Exact float equality means a tile must sit
    /// exactly on that coordinate.
    /// </summary>
    public void CheckTilesAndHighlightForSpartanClass()
    {
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            if(tile.transform.position.y == -2f)
                {
                    if (tile.IsClear())
                    {
                        tile.HighlightTilesWhereToSpawn();
                    }
                }                        
            
        }
    }

    /// <summary>
    /// Marks every tile, occupied or not, without changing isWalkable or isSpawnable.
    /// </summary>
    public void HightlightAllTilesForGlobalSpells()
    {
        Tile[] allTiles = FindObjectsOfType<Tile>();
        foreach (Tile tile in allTiles)
        {
            tile.HighlightTilesWithUnits();

        }
    }

    /// <summary>
    /// Walks both lists with one shared index, each guarded by its own length; entries must be
    /// non-null. A stunned unit is marked moved and attacked except on its turnToEndStun, when it
    /// loses the stun. Example: turnToEndStun 6 locks the unit at turn 5 and frees it at turn 6.
    /// </summary>
    public void CheckIfUnitsAreStunned()
    {
        for(int i = 0, j = 0; i < blueUnitsList.Count || j < redUnitsList.Count; i++, j++)
        {
            if (i < blueUnitsList.Count)
            {
                if (blueUnitsList[i].isStuned && currentTurn != blueUnitsList[i].turnToEndStun)
                {
                    blueUnitsList[i].hasAttacked = true;
                    blueUnitsList[i].hasMoved = true;
                }

                if (currentTurn == blueUnitsList[i].turnToEndStun)
                {
                    blueUnitsList[i].isStuned = false;
                }
            }

            if (j < redUnitsList.Count)
            {
                if (redUnitsList[j].isStuned && currentTurn != redUnitsList[j].turnToEndStun)
                {
                    redUnitsList[j].hasAttacked = true;
                    redUnitsList[j].hasMoved = true;
                }

                if (currentTurn == redUnitsList[j].turnToEndStun)
                {
                    redUnitsList[j].isStuned = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows the panel for 1.5 s of scaled time; while timeScale is 0 it stays visible until time
    /// resumes.
    /// </summary>
    public IEnumerator TurnNoMoreManaPanel()
    {
        noMoreManaPanel.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        noMoreManaPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles only the DraggableCard component on each object found; the objects themselves stay
    /// active.
    /// </summary>
    public void TurnOffPlayerCards()
    {
        DraggableCard[] allCardsInPlayersHand = FindObjectsOfType<DraggableCard>();
        foreach(DraggableCard card in allCardsInPlayersHand)
        {
            card.enabled = false;
        }
    }

    public void TurnOnPlayerCards()
    {
        DraggableCard[] allCardsInPlayersHand = FindObjectsOfType<DraggableCard>();
        foreach (DraggableCard card in allCardsInPlayersHand)
        {
            card.enabled = true;
        }
    }

    /// <summary>
    /// AI timeout: counts scaled time until the AI starts its coroutine. At 10 s it sets both
    /// completion flags so Update ends the turn, and clearing aiTurn stops the count.
    /// </summary>
    public void StartTimer()
    {
        if(aiTurn && !didAIPlay)
        {
            secondsCount += Time.deltaTime;
            if(secondsCount >= 10f)
            {
                didAIPlay = true;
                UnitAI.instance.isAIMoveFinished = true;
                AICardSystemScript.instance.aiCardThrown = true;
                aiTurn = false;
                secondsCount = 0;
            }

        }
    }

    /// <summary>
    /// Checks the point one unit above each Spartan class unit on the Obstacle layer, within depth
    /// -2 to 1. If nothing is there, the unit records currentTurn as its spawn turn.
    /// </summary>
    public void CheckInFrontOfSpartanClass()
    {
        foreach(Unit unit in spartanClasses)
        {
            if(unit != null)
            {
                if(Physics2D.OverlapPoint((Vector2) unit.transform.position + new Vector2(0, 1), LayerMask.GetMask("Obstacle"), -2, 1))
                {
                    availableToSpawnThisTurn = false;
                }
                else
                {
                    unit.turnToSpawnUnit = currentTurn;
                    availableToSpawnThisTurn = true;
                }
            }
        }
    }

    /// <summary>
    /// Pausing this way stops scaled time and WaitForSeconds coroutines, but Update still runs its
    /// end checks.
    /// </summary>
    public void ShowTutorial()
    {
        tutorialObject.SetActive(true);
        Time.timeScale = 0;
    }

    public void TurnOffTutorial()
    {
        tutorialObject.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Spawns five fireworks at fixed world positions; nothing here destroys them.
    /// </summary>
    public void PlayFireworks()
    {
        Instantiate(ParticleManager.instance.fireworksParticle, new Vector2(- 2f, 4f), Quaternion.identity);
        Instantiate(ParticleManager.instance.fireworksParticle, new Vector2(2f, 3f), Quaternion.identity);
        Instantiate(ParticleManager.instance.fireworksParticle, new Vector2(-1f, 0f), Quaternion.identity);
        Instantiate(ParticleManager.instance.fireworksParticle, new Vector2(2f, -2f), Quaternion.identity);
        Instantiate(ParticleManager.instance.fireworksParticle, new Vector2(0f, -3f), Quaternion.identity);
        playFireworks = false;
    }

    /// <summary>
    /// Pauses time while the panel is open; CloseBackToMapPanel sets it back to 1.
    /// </summary>
    public void OpenBackToMapPanel()
    {
        resetPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void CloseBackToMapPanel()
    {
        resetPanel.SetActive(false);
        Time.timeScale = 1;
    }
}
