using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Unit : MonoBehaviour
{
    public enum unitPlayerColor
    {
        RED,
        BLUE
    }

    public enum unitType
    {
        KING,
        BISHOP,
        ROOK,
        KNIGHT,
        BUILDING,
    }

	[Header("SFX Numbers for Units")]
    public int alexanderSound = 0;
    public int athenaSound = 1;
    public int medusaSound = 2;
	public int herculesSound = 3;
    public int babySummonSound = 11;
    public int spartanClassSound = 16;
    public int spartanUnitSound = 17;

	[Space]
	[Header("SFX Generic for every unit")]
    public int deathSound = 7;
	public int battleSound = 9;
    public int ordinarySummonSound = 18;
    public int unitsGoIntoBuildingSound = 19;

	[Space]
	[Header("FOR UNIT EFFECTS")]
    public GameObject prefabUnitSpawnOnDeath;
    public bool playEffectOnDeath;
    public bool playEffectOnPlay;
    public bool playEffectAfterMoveOrAttack;
    public bool playEffectEveryTurn;
    public int movedTimes;

    public GameObject spartanPrefab;
    [Header("SpartanClass Effect")]
    public int turnToSpawnUnit = 1;

    [Header("")]
    public bool isHighlighted;
    public bool destroyAfterOneTurn;
    public int turnToDestroyUnit;

    [Header("Debuffs")]
    public bool isStuned;
    public int turnToEndStun;

    [Header("Buff Keywords")]
    public bool hasRush;
    public bool buffAttack;
    public bool buffHealth;

    [Space]
    [Header("CardObject of this unit")]
    public CardObject unitCard;

    [Space]
    [Header("Unit Info")]
    public bool selected;
    public int tileSpeed;
    public bool hasMoved;
    public float moveSpeed;
    public int playerNumber;
    public int attackRange;
    public bool hasAttacked;
    public GameObject weaponIcon;
    public string unitName;
    public string unitDataType;
    public string unitEffect;
    public double health;
    public double attackDamage;
    public double defenseDamage;
    public LayerMask obstacleLayer;
    public DamageIcon damageIcon;
    public Text attackText;
    public Text healthText;
    float acumTime = 0f;
    

    GameManager gm;
    public List<Unit> enemiesInRange = new List<Unit>();
    public string buildingString = "Building";
    public bool isKing;
    public bool isBuilding;
    public GameObject victoryPanel;
    public bool isDestroying;
    public bool isDead;

    // animation
    public Animator animatorUnit;

    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        // Refresh all buildings health labels
        foreach (Building building in FindObjectsOfType<Building>())
        {
            building.UpdateBuildingHealth();
        }

        // se a unidade tem buffAtk ou buffHealth
        if (playEffectOnPlay)
        {
            // Odd turns go to the player's effect handler and even turns to the AI's, so the turn
            // number decides whose effect runs.
            if (gm.currentTurn % 2 == 1)
            {
                UnitEffects.instance.ChooseEffect(this);
            }

            if (gm.currentTurn % 2 == 0)
            {
                UnitAIEffects.instance.AIChooseEffect(this);
            }

        }
        // se a unidade tem no efeito EveryTurn
        if (playEffectEveryTurn)
        {
            // Records the turn the unit came into play as the reference point for the every-turn
            // effect.
            turnToSpawnUnit = GameManager.instance.currentTurn;
        }

        // A carta tem o maximo de SPARTANS na lista de captura? se sim, adicionar na lista
        if(unitName.Equals("RedSpartanClass"))
        {
            GameManager.instance.spartanClasses.Add(this);
        }

        // play sound effect
        ChooseSoundEffect(unitCard);
    }

    void Update()
    {

        DestroyBlueUnitAfterOneTurn();
        DestroyRedUnitAfterOneTurn();


        // Activate card effect when a card is staying
        TouchForStatsPanel();

        // se a unidade tem no efeito EveryTurn
        if (playEffectEveryTurn)
        {
            UnitEffects.instance.ChooseEffect(this);
        }

        // stun player turn
        if (isStuned && GameManager.instance.currentTurn != turnToEndStun)
        {
            hasAttacked = true; // Set this to true so this unit cannot move
            hasMoved = true;
        }

        // Unstun turn
        if (GameManager.instance.currentTurn == turnToEndStun)
        {
            isStuned = false;
        }

    }

    void TouchForStatsPanel()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            // This test ensures that the tap was on the button.
            Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position), LayerMask.GetMask("Obstacle"));
            if (hit != null)
            {
                // Get script from unit colider and show the card
                Unit unitThatIsbeingTouch = hit.GetComponent<Unit>();

                // Hold time accumulates only while the touch is over a unit; any move, end or
                // other phase resets it and hides the card.
                acumTime += Input.GetTouch(0).deltaTime;

                switch (touch.phase)
                {
                    case TouchPhase.Stationary:

                        // The card is shown only after the touch stays still for at least holdTime
                        // seconds.
                        if (acumTime >= GameManager.instance.holdTime)
                        {
                            if (hit != null && unitThatIsbeingTouch.unitCard != null)
                            {
                                CardSystemScript.instance.PopulateCardToDisplay(unitThatIsbeingTouch.unitCard);

                                Debug.Log("Touch is Stationary, Showing Unit Card");
                            }
                        }

                        break;
                    case TouchPhase.Moved:

                        acumTime = 0f;
                        CardSystemScript.instance.TurnOffCardDisplay();
                        Debug.Log("Touch is Moved");

                        break;
                    case TouchPhase.Ended:

                        acumTime = 0f;
                        CardSystemScript.instance.TurnOffCardDisplay();
                        Debug.Log("Touch Ended");

                        break;
                    default:

                        acumTime = 0f;
                        CardSystemScript.instance.TurnOffCardDisplay();
                        Debug.Log("Touch Ended");

                        break;
                }
            }
        }
    }

    IEnumerator WaitForSecondsTurnOffCardDisplay()
    {
        yield return new WaitForSeconds(0.5f);
        acumTime = 0f;
        CardSystemScript.instance.TurnOffCardDisplay();
    }


    void OnMouseDown()
    {
        // Normal selection and attack run only when no effect is choosing a target, selection is
        // enabled and it is not the AI's turn.
        if (GameManager.instance.isUnitTargeting == false && gm.canUnitsBeSelected && gm.aiTurn == false)
        {
 

            ResetWeaponIcons();

            // unit hit
            if (selected)
            {
                selected = false;
                gm.selectedUnit = null;
                Tile.ResetTiles();
                enemiesInRange.Clear();

            }
            // Player 1 and player 2 selecting their units
            else if (playerNumber == gm.playerTurn)
            {
                if (gm.selectedUnit != null)
                {
                    gm.selectedUnit.selected = false;
                }
                selected = true;
                gm.selectedUnit = this;
                enemiesInRange.Clear();

                Tile.ResetTiles();

                // CHESS move mode

                if (GameManager.instance.movementType == (int) GameManager.MovementType.diverseMovement)
                {
                    // KING
                    if (gm.selectedUnit.tag.Contains("King"))
                    {
                        // call chess move for King 
                        string unitMovement = "King";
                        WalkableTiles.KingGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                        MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                    }
                    // BISHOP
                    else if (gm.selectedUnit.tag.Contains("Bishop"))
                    {
                        // call chess move for bishop
                        string unitMovement = "Bishop";
                        WalkableTiles.BishopGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                        MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                    }
                    // KNIGHT
                    else if (gm.selectedUnit.tag.Contains("Knight"))
                    {
                        string unitMovement = "Knight";
                        WalkableTiles.KnightGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                        MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                    }
                    // ROOK
                    else if (gm.selectedUnit.tag.Contains("Rook"))
                    {
                        // call chess move for rook
                        string unitMovement = "Rook";
                        // Rook is given the raw float position while the other patterns get
                        // rounded coordinates.
                        WalkableTiles.RookGetWalkableTiles(hasMoved, tileSpeed, transform.position.x, transform.position.y);
                        MovementCheck.GetEnemies(enemiesInRange, transform.position.x, transform.position.y, gm, hasAttacked, attackRange, unitMovement);
                    }
                }
                // Normal movement 8 directions
                else if (GameManager.instance.movementType == (int) GameManager.MovementType.mainMovement)
                {
                    // call main movement 
                    string unitMovement = "";
                    WalkableTiles.MainMovementGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                    MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                }

            }

            // Attack Enemy on 2D

            Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Obstacle"), -2f, 1f);
            if (hit != null)
            {
                // Get unit
                Unit enemyUnit = hit.GetComponent<Unit>();
                // if this is the selectedUnit and there is an enemy in the list and the currect unit gameobjct can attack
                if (gm.selectedUnit != null && gm.selectedUnit.enemiesInRange.Contains(enemyUnit) && gm.selectedUnit.hasAttacked == false)
                {
                    AnimationEventAttack(enemyUnit);


                    // Attack inFront
                    if (Mathf.RoundToInt(enemyUnit.transform.position.x) == Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
                    {
                        Debug.Log("Play AttackFront animation");
                        gm.selectedUnit.animatorUnit.SetTrigger("AttackFront");
                        gm.canUnitsBeSelected = false;


                        Tile.ResetTiles();
                    }
                    // Attack left
                    else if (Mathf.RoundToInt(enemyUnit.transform.position.x) < Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
                    {
                        Debug.Log("Play AttackFrontLeft animation");
                        gm.selectedUnit.animatorUnit.SetTrigger("AttackFrontLeft");

                        gm.canUnitsBeSelected = false;

                        Tile.ResetTiles();
                    }
                    // Attack Right
                    else if (Mathf.RoundToInt(enemyUnit.transform.position.x) > Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
                    {
                        Debug.Log("Play AttackFrontRight animation");
                        gm.selectedUnit.animatorUnit.SetTrigger("AttackFrontRight");

                        gm.canUnitsBeSelected = false;

                        Tile.ResetTiles();
                    }
                }
            }
            // another solution, Fix list so missing units get removed
            UnitAI.instance.RemoveMissingsFromList();
        }
        // Activate unit effects when game is in target mode and when this unit is not a building
        else if (GameManager.instance.isUnitTargeting == true)
        {
            Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition), LayerMask.GetMask("Obstacle"), -2f, 1f);
            if (hit != null)
            {
                // Get unit
                Unit unitCurrentlyTarget = hit.GetComponent<Unit>();

                // just allow playing unit to target is own unit
                if (unitCurrentlyTarget.playerNumber == 1)
                {
                    if (GameManager.instance.unitCurrentlyUsingEffect.buffAttack)
                    {
                        UnitEffects.instance.BuffAttackEffect(unitCurrentlyTarget);
                        GameManager.instance.TurnOnPlayerCards();
                        Tile.ResetTilesWithUnits();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves one exchange: the attacker deals its attackDamage and receives the defender's
    /// attackDamage in return, with damage below 1 skipped on each side. The unit is marked as
    /// having moved and attacked first, so it cannot act again even if the exchange ends early.
    /// </summary>
    public void Attack(Unit enemy)
    {
        hasAttacked = true;
        hasMoved = true;

        // position for the unit might die
        Vector2 enemyPos = enemy.transform.position;

        // cause damage, the damage done in this parameters is the sum, enemy.attackDamage is just ONE instance of damage from the one unit
        double tempDamage = attackDamage;
        // Both values are read before any health changes so the counter-attack uses the defender's
        // stats even if the defender dies in this exchange.
        double tempEnemyDamageTaken = enemy.attackDamage;

        // spawn a sound effect
        AudioManager.instance.PlaySFX(battleSound);


        // Deal damage to the total damage against the attack damage of the unit attacking (tempDamage), just to show the damageIcon once, and add health to health

        // if is not building
        if (tempDamage >= 1 && !enemy.tag.Contains(buildingString))
        {
            // show icon damage
            DamageIcon damageIconInstance = Instantiate(damageIcon, enemy.transform.position, Quaternion.identity);
            damageIconInstance.Setup(tempDamage);

            enemy.health -= tempDamage;
        }
        // if is a building
        else if (tempDamage >= 1 && enemy.tag.Contains(buildingString))
        {
            // show icon damage
            DamageIcon damageIconInstance = Instantiate(damageIcon, enemy.transform.position, Quaternion.identity);
            damageIconInstance.Setup(tempDamage);

            // Buildings count damage upward: health rises with each hit and the building is
            // removed once it reaches 50, so for a building a larger health value means closer to
            // destruction.
            enemy.health += tempDamage;

            // Update the building HP, destroy if HP = 50
            enemy.GetComponent<Building>().UpdateBuildingHealthOnChange(enemy);
        }

        // if is not building
        if (tempEnemyDamageTaken >= 1 && !tag.Contains(buildingString))
        {
            // show icon damage
            DamageIcon damageIconInstance = Instantiate(damageIcon, transform.position, Quaternion.identity);
            damageIconInstance.Setup(tempEnemyDamageTaken);

            health -= tempEnemyDamageTaken;
        } // if is building
        else if (tempEnemyDamageTaken >= 1 && tag.Contains(buildingString))
        {
            // show icon damage
            DamageIcon damageIconInstance = Instantiate(damageIcon, transform.position, Quaternion.identity);
            damageIconInstance.Setup(tempEnemyDamageTaken);

            health += tempEnemyDamageTaken;

            // Update the building HP, destroy if HP = 50
            GetComponent<Building>().UpdateBuildingHealthOnChange(this);
        }




        // if the enemy got less than 0 and is not a building, remove from panel and destroy 
        if (enemy.health <= 0 && !enemy.tag.Contains(buildingString))
        {
            gm.RemoveFullUnitPanel(enemy);
            enemy.animatorUnit.SetTrigger("Death");
            AudioManager.instance.PlaySFX(deathSound);

            // if this unit is not 0 to avoid errors caused by two units fighting and removing the attacking unit because
            // this also dealth damage to the other unit 
            if (health > 0 && !isDead)
            {
                // start moving to attacked tile coroutine
                StartCoroutine(MoveAfterAttacking(enemyPos));
            }

            Tile.ResetTiles();
        } // if the enemy reached 50 or more and is a building, remove from panel and destroy 
        else if (enemy.health >= 50 && enemy.tag.Contains(buildingString))
        {
            gm.RemoveFullUnitPanel(enemy);

            Destroy(enemy.gameObject);
            Tile.ResetTiles();
        }


        // if this unit got less than 0 and is not a building, remove from panel and destroy 
        if (health <= 0 && !tag.Contains(buildingString))
        {
            Tile.ResetTiles();
            gm.RemoveFullUnitPanel(this);

            AudioManager.instance.PlaySFX(deathSound);

            animatorUnit.SetTrigger("Death");
        }  // if this unit reached 50 or more and is a building, remove it from panel and destroy it
        else if (health >= 50 && tag.Contains(buildingString))
        {
            gm.RemoveFullUnitPanel(this);

            Destroy(gameObject);

            Tile.ResetTiles();
        }

        // update panels
        if (enemy != null)
        {
            UnitsPanel.UpdateEnemyUnitsPanel(enemy);
        }

        // update panels
        if (this != null)
        {
            UnitsPanel.UpdateThisUnitsPanel(this);
        }

        ResetMovementAndAttack();
        Tile.ResetTiles();
        gm.UpdateFullUnitPanel();

        // Spawn prefab particle
        Instantiate(ParticleManager.instance.attackParticle, enemy.transform.position, Quaternion.identity);


        if (playEffectAfterMoveOrAttack)
        {
            if (gm.currentTurn % 2 == 1)
            {
                UnitEffects.instance.ChooseEffect(this);
            }

            if (gm.currentTurn % 2 == 0)
            {
                UnitAIEffects.instance.AIChooseEffect(this);
            }
        }

        // Units destroyed during the exchange are cleared out of both side lists so later turn
        // logic does not reach destroyed objects.
        GameManager.instance.RemoveUnitsMissingsFromList(GameManager.instance.redUnitsList);
        GameManager.instance.RemoveUnitsMissingsFromList(GameManager.instance.blueUnitsList);
    }

     // Animation Events Attack
    public void AnimationEventAttack(Unit enemy)
    {
        // Animation clip to add event
        Animator clipAnimatior = gm.selectedUnit.animatorUnit;

        // Animation clip to add event
        AnimationClip animationClip;

        // Create animation event
        AnimationEvent animationEvent = new AnimationEvent();

        // enemy object pass this object to the animation event function
        animationEvent.objectReferenceParameter = enemy;

        // Attack front event time
        if (Mathf.RoundToInt(enemy.transform.position.x) == Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            animationEvent.time = AnimationManager.instance.addTimeAttackEventPlayer; // Aqui esta o ruim da questao da IA em relacao aos objetos
        }
        // Attack left and right event time
        else if (Mathf.RoundToInt(enemy.transform.position.x) < Mathf.RoundToInt(gm.selectedUnit.transform.position.x) || Mathf.RoundToInt(enemy.transform.position.x) > Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            animationEvent.time = AnimationManager.instance.addTimeAttackEventPlayer;
        }

        // Call Attack() in Unit class here
        animationEvent.functionName = "AttackEnemyEvent";

        if (Mathf.RoundToInt(enemy.transform.position.x) == Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AttackFront animation");

            // Clip index 1 is used here as the front attack clip, 4 as left and 5 as right;
            // reordering the clips in the animator controller changes which animation receives the
            // event.
            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[1];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for player");
                // Clearing the clip's events before adding keeps only one AttackEnemyEvent on it;
                // the clip asset is shared by every unit using this controller, so without the
                // clear each attack would stack another event and Attack would run once per
                // stacked event.
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
        else if (Mathf.RoundToInt(enemy.transform.position.x) < Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AttackFrontLeft animation");
            // entrar em attakLeft

            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[4];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for player");
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
        else if (Mathf.RoundToInt(enemy.transform.position.x) > Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AttackFrontRight animation");
            // entrar em attakRight

            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[5];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for player");
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
    }
    /// <summary>
    /// Called by the animation event added in AnimationEventAttack; it attacks with gm.selectedUnit
    /// rather than this, so the selection must not change between the trigger and the event firing.
    /// </summary>
    public void AttackEnemyEvent(Unit enemy)
    {
        Debug.Log("Animation Event");

        // Attack
        gm.selectedUnit.Attack(enemy);
    }


    public void AIAnimationEventAttack(Unit enemy)
    {
        // Animation clip to add event
        Animator clipAnimatior = gm.selectedUnit.animatorUnit;

        // Animation clip to add event
        AnimationClip animationClip;

        // Create animation event
        AnimationEvent animationEvent = new AnimationEvent();

        // enemy object pass this object to the animation event function
        animationEvent.objectReferenceParameter = enemy;

        // Attack front event time
        if (Mathf.RoundToInt(enemy.transform.position.x) == Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            animationEvent.time = AnimationManager.instance.addTimeAttackEventAI; // Aqui esta o ruim da questao da IA em relacao aos objetos
        }
        // Attack left and right event time
        else if (Mathf.RoundToInt(enemy.transform.position.x) < Mathf.RoundToInt(gm.selectedUnit.transform.position.x) || Mathf.RoundToInt(enemy.transform.position.x) > Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            animationEvent.time = AnimationManager.instance.addTimeAttackEventAI;
        }

        // Call Attack() in Unit class here
        animationEvent.functionName = "AIAttackEnemyEvent";

        if (Mathf.RoundToInt(enemy.transform.position.x) == Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AIAttackFront animation");

            // The AI front attack uses clip index 3 while left and right reuse indices 4 and 5,
            // the same clips the player path writes, so whichever side attacked last owns the
            // event on those two clips.
            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[3];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for AI");
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
        else if (Mathf.RoundToInt(enemy.transform.position.x) < Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AIAttackFrontRight animation");
            // entrar em attakLeft

            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[4];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for AI");
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
        else if (Mathf.RoundToInt(enemy.transform.position.x) > Mathf.RoundToInt(gm.selectedUnit.transform.position.x))
        {
            Debug.Log("Add animation event to AIAttackFrontLeft animation");
            // entrar em attakRight

            animationClip = clipAnimatior.runtimeAnimatorController.animationClips[5];

            if (animationClip.events.Length < 1)
            {
                animationClip.AddEvent(animationEvent);
            }
            else
            {
                Debug.Log("Delete the old event and add a new event for AI");
                animationClip.events = new AnimationEvent[0];
                animationClip.AddEvent(animationEvent);
            }
        }
    }
    /// <summary>
    /// Called by the animation event added in AIAnimationEventAttack; like the player path, the
    /// attacker is whatever unit is selected when the event fires.
    /// </summary>
    public void AIAttackEnemyEvent(Unit enemy)
    {
        Debug.Log("AI Animation Event");
        // Attack
        gm.selectedUnit.Attack(enemy);
    }

    /// <summary>
    /// Waits for the hit animation, then slides into the defeated enemy's cell, horizontal axis
    /// first and vertical second, so the unit moves in an L rather than a diagonal.
    /// </summary>
    public IEnumerator MoveAfterAttacking(Vector2 enemyCords)
    {
        // Wait for animation hit to complenty before moving to empty cell that become from unit that died
        yield return new WaitForSeconds(AnimationManager.instance.timeToWaitUntilMovingAfterAttack);

        // Move towards the new tile coords X
        while (transform.position.x != enemyCords.x)
        {
            transform.position = Vector2.MoveTowards(transform.position,
                new Vector2(enemyCords.x, transform.position.y), moveSpeed * Time.deltaTime);
            yield return null;
        }

        // Move towards the new tile coords Y
        while (transform.position.y != enemyCords.y)
        {
            transform.position = Vector2.MoveTowards(transform.position,
                new Vector2(transform.position.x, enemyCords.y), moveSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public void Move(Vector2 tilePos)
    {
        StartCoroutine(StartMovement(tilePos));
        Tile.ResetTiles();
    }

    /// <summary>
    /// Both flags are set before the unit starts sliding so it cannot be selected for another
    /// action while still in motion.
    /// </summary>
    IEnumerator StartMovement(Vector2 tilePos)
    {
        hasMoved = true;
        hasAttacked = true;

        ResetWeaponIcons();

        // Move towards the new tile coords X
        while (transform.position.x != tilePos.x)
        {
            transform.position = Vector2.MoveTowards(transform.position,
                new Vector2(tilePos.x, transform.position.y), moveSpeed * Time.deltaTime);
            yield return null;
        }

        // Move towards the new tile coords Y
        while (transform.position.y != tilePos.y)
        {
            transform.position = Vector2.MoveTowards(transform.position,
                new Vector2(transform.position.x, tilePos.y), moveSpeed * Time.deltaTime);
            yield return null;
        }

        ResetMovementAndAttack();
        ResetWeaponIcons();

        if (playEffectAfterMoveOrAttack)
        {
            if (gm.currentTurn % 2 == 1)
            {
                UnitEffects.instance.ChooseEffect(this);
            }

            if (gm.currentTurn % 2 == 0)
            {
                UnitAIEffects.instance.AIChooseEffect(this);
            }
        }

        yield return null;
    }

    /// <summary>
    /// In modes 1 and 3 the whole side of the acting unit is marked done, so each turn allows one
    /// action per side; modes 2 and 4 only enable the end-turn button. It reads gm.selectedUnit, so
    /// a unit must be selected when this runs in modes 1 and 3.
    /// </summary>
    public void ResetMovementAndAttack()
    {
        // 1 Against CPU or 3 Against CPU (No movements or attacks against enemy AI)
        if (gm.gameMode == (int) GameManager.GameMode.KingDieWin || gm.gameMode == (int) GameManager.GameMode.AllUnitsDieWin)
        {
            foreach (Unit unit in FindObjectsOfType<Unit>())
            {
                // Player = Red, AI = Blue  and the currentPlayer is Red == ONLY RED Units
                if (gm.playerTurn == (int) GameManager.PlayerTurn.firstPlayer && gm.selectedUnit.playerNumber == 1)
                {
                    if (unit.tag.Contains("Red"))
                    {
                        unit.hasMoved = true;
                        unit.hasAttacked = true;
                        gm.endTurnButton.interactable = true;
                    }
                }
                // Player = Red, AI = Blue  and the currentPlayer is Blue == ONLY BLUE Units
                else if (gm.playerTurn == (int) GameManager.PlayerTurn.secondPlayer && gm.selectedUnit.playerNumber == 2)
                {
                    if (unit.tag.Contains("Blue"))
                    {
                        unit.hasMoved = true;
                        unit.hasAttacked = true;
                        gm.endTurnButton.interactable = true;
                    }
                }
            }
        }
        // 2 Against Human or 4 Local (Enemy may have moves and attacks)
        else if (gm.gameMode == (int) GameManager.GameMode.AllUnitsMove || gm.gameMode == (int) GameManager.GameMode.AllUnitsMoveAndDie)
        {
            gm.endTurnButton.interactable = true;
        }
        // 5 Practice
        else if (gm.gameMode == (int) GameManager.GameMode.GuardBuilding && gm.playerTurn == (int) GameManager.PlayerTurn.firstPlayer)
        {
            gm.endTurnButton.interactable = true;
        }
    }

    public void ResetWeaponIcons()
    {
        foreach (Unit unit in FindObjectsOfType<Unit>())
        {
            unit.weaponIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Only runs during play, so objects torn down when play stops or a scene unloads in the editor
    /// do not fire death effects.
    /// </summary>
    void OnDestroy()
    {
        if (Application.isPlaying)
        {
            if (unitEffect.Equals("RedSoldier4"))
            {
                UnitEffects.instance.ChooseEffect(this);
            }

            // Red deck red effect
            if (unitEffect.Equals("RedSoldier3"))
            {
                UnitEffects.instance.ChooseEffect(this);
            }

            // Blue deck red effect
            if (unitEffect.Equals("BlueSoldier4"))
            {
                UnitAIEffects.instance.AIChooseEffect(this);
            }
            // Blue deck red effect
            if (unitEffect.Equals("BlueSoldier3"))
            {
                UnitAIEffects.instance.AIChooseEffect(this);
            }

        }
    }

    public void DestroyRedUnitAfterOneTurn()
    {
        if (playerNumber == 1)
        {
            // Set this variable to not keep counting turns
            if (transform.position.y == GameManager.instance.mapMaxY && !destroyAfterOneTurn && !isBuilding)
            {
                turnToDestroyUnit = GameManager.instance.currentTurn + 2;
                destroyAfterOneTurn = true;

                isDestroying = true;
            }

            // Destroy the object
            if (destroyAfterOneTurn == true && turnToDestroyUnit == GameManager.instance.currentTurn && isDestroying)
            {
                // Trigger animation before destroying the object and dealing the damage to the building
                StartCoroutine(PlayerTriggerDeathThenDealDamage());
            }

        }
    }
    public void DestroyBlueUnitAfterOneTurn()
    {
        if (playerNumber == 2)
        {
            // Set this variable to not keep counting turns
            if (transform.position.y == GameManager.instance.mapMinY && !destroyAfterOneTurn && !isBuilding)
            {
                turnToDestroyUnit = GameManager.instance.currentTurn + 2;
                destroyAfterOneTurn = true;

                isDestroying = true;
            }

            // Destroy the object
            if (destroyAfterOneTurn == true && turnToDestroyUnit == GameManager.instance.currentTurn && isDestroying)
            {
                // Trigger animation before destroying the object and dealing the damage to the building
                StartCoroutine(AITriggerDeathThenDealDamage());
            }

        }
    }

    public IEnumerator AITriggerDeathThenDealDamage()
    {
        // save damage
        var damage = attackDamage;

        // not destroy this directly
        isDestroying = false;

        // animation
        animatorUnit.SetTrigger("Death");

        // particle system deathParticle
        Instantiate(ParticleManager.instance.onDeathParticle, transform.position, Quaternion.identity);

        AudioManager.instance.PlaySFX(unitsGoIntoBuildingSound);

        // wait in seconds
        yield return new WaitForSeconds(AnimationManager.instance.waitTimeForAIAfterDying);

        // deal damage
        GameManager.instance.redBuilding.health -= damage;

        // display damage icon and particle system effect
        DamageIcon damageIconInstance = Instantiate(damageIcon, GameManager.instance.redBuilding.transform.position + new Vector3(0.0f, 0.5f, 0.0f), Quaternion.identity);
        damageIconInstance.Setup(damage);

        // particle system deathParticle
        Instantiate(ParticleManager.instance.onDeathParticle, GameManager.instance.redBuilding.transform.position, Quaternion.identity);

        // Update health bar in UI
        UnitsPanel.UpdateThisUnitsPanel(GameManager.instance.redBuilding);
    }
    /// <summary>
    /// Plays the death animation, waits, then subtracts this unit's attack from the blue base,
    /// unlike the board, where building health counts upward.
    /// </summary>
    public IEnumerator PlayerTriggerDeathThenDealDamage()
    {
         // save damage
        var damage = attackDamage;

        // not destroy this directly
        isDestroying = false;

        // animation
        animatorUnit.SetTrigger("Death");

        // particle system deathParticle
        Instantiate(ParticleManager.instance.onDeathParticle, transform.position, Quaternion.identity);

        AudioManager.instance.PlaySFX(unitsGoIntoBuildingSound);

        // wait in seconds
        yield return new WaitForSeconds(AnimationManager.instance.waitTimeForPlayerAfterDying);

        // deal damage
        GameManager.instance.blueBuilding.health -= damage;

        // display damage icon and particle system effect
        DamageIcon damageIconInstance = Instantiate(damageIcon, GameManager.instance.blueBuilding.transform.position + new Vector3(0.0f, 0.5f, 0.0f), Quaternion.identity);
        damageIconInstance.Setup(damage);

        // particle system deathparticle
        Instantiate(ParticleManager.instance.onDeathParticle, GameManager.instance.blueBuilding.transform.position, Quaternion.identity);


        // Update health bar in UI
        UnitsPanel.UpdateThisUnitsPanel(GameManager.instance.blueBuilding);
    }

     // Destroy but its called in the animator
    public void DestroyUnit()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Same selection logic as OnMouseDown without the attack step, and it does not clear
    /// enemiesInRange before recomputing.
    /// </summary>
    public void SelectUnitManually()
    {
        ResetWeaponIcons();

        // unit hit that is already just owned by the player or the ai (could be removed and added in other place in the code)
        if (selected)
        {
            selected = false;
            gm.selectedUnit = null;
            Tile.ResetTiles();
        }
        // Player 1 and player 2 selecting their units
        else if (playerNumber == gm.playerTurn)
        {
            if (gm.selectedUnit != null)
            {
                gm.selectedUnit.selected = false;
            }
            selected = true;
            gm.selectedUnit = this;
            Tile.ResetTiles();

            // CHESS move mode

            if (GameManager.instance.movementType == (int) GameManager.MovementType.diverseMovement)
            {
                // KING
                if (gm.selectedUnit.tag.Contains("King"))
                {
                    // call chess move for King 
                    string unitMovement = "King";
                    WalkableTiles.KingGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                    MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                }
                // BISHOP
                else if (gm.selectedUnit.tag.Contains("Bishop"))
                {
                    // call chess move for bishop
                    string unitMovement = "Bishop";
                    WalkableTiles.BishopGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                    MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                }
                // KNIGHT
                else if (gm.selectedUnit.tag.Contains("Knight"))
                {
                    string unitMovement = "Knight";
                    WalkableTiles.KnightGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                    MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
                }
                // ROOK
                else if (gm.selectedUnit.tag.Contains("Rook"))
                {
                    // call chess move for rook
                    string unitMovement = "Rook";
                    WalkableTiles.RookGetWalkableTiles(hasMoved, tileSpeed, transform.position.x, transform.position.y);
                    MovementCheck.GetEnemies(enemiesInRange, transform.position.x, transform.position.y, gm, hasAttacked, attackRange, unitMovement);
                }
            }
            else if (GameManager.instance.movementType == (int) GameManager.MovementType.mainMovement)
            {
                // call main movement 
                string unitMovement = "";
                WalkableTiles.MainMovementGetWalkableTiles(hasMoved, tileSpeed, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
                MovementCheck.GetEnemies(enemiesInRange, Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), gm, hasAttacked, attackRange, unitMovement);
            }
        }
    }

    /// <summary>
    /// The summon sound is picked from the card name, with a generic sound for anything unlisted;
    /// buildings play none. card must not be null for non-buildings.
    /// </summary>
    public void ChooseSoundEffect(CardObject card)
    {
        if (isBuilding == false)
        {
            switch (card.cardName)
            {
                case "Alexander The Great":
                    // play sound

                    AudioManager.instance.PlaySFX(alexanderSound);

                    break;

                case "Athena":
                    // play sound

                    AudioManager.instance.PlaySFX(athenaSound);

                    break;

                case "Hercules":
                    // play sound

                    AudioManager.instance.PlaySFX(herculesSound);

                    break;

                case "Medusa":
                    // play sound

                    AudioManager.instance.PlaySFX(medusaSound);

                    break;

                case "Little Philosopher":
                    // play sound

                    AudioManager.instance.PlaySFX(babySummonSound);

                    break;

                case "Spartan":
                    // play sound

                    AudioManager.instance.PlaySFX(spartanUnitSound);

                    break;
                case "Spartan Class":
                    // play sound

                    AudioManager.instance.PlaySFX(spartanClassSound);

                    break;

                default:
                    AudioManager.instance.PlaySFX(ordinarySummonSound);
                    break;

            }
        }
    }

}
