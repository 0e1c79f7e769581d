/*
 * Runs the enemy player's cards each frame: it deals an opening hand, draws on the second player's
 * turn, and then plays one card per turn after short delays. The deck, hand and graveyard objects
 * are built in Start, so Update and every draw path depend on Start having run first. A turn goes
 * from ShowCardThenPlayIt to SetRandomCardFromHandToSelected, then AIUseCard, then
 * AICardUsageSystem.PlayCard and the card's effect. The effect reports success through
 * AIUseableCard.useableCardUsed. Card costs are paid from the blue building's health, so every
 * eligibility check compares health with manaCost.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AICardSystemScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the component before their own Start runs.
    /// </summary>
    public static AICardSystemScript instance;

    [SerializeField]
    private DeckListObject deckList;

    private AIDeckScript deck;
    public AIHandScript hand;
    public AIGraveyardScript grave;

    [Header("AI Units On Board")]
    public List<Unit> blueUnits = new List<Unit>();

    [Header("AI References")]
    public AICardUsageSystem aiCardUsageSystem;

    [Header("Fatigue Damage")]
    public int fatigueDamage;

    [Header("Bools")]
    public bool firstTurn = true;
    public bool didDraw;

    //Used to check if the AI already started using a card this turn.
    public bool aiUsedCard;

    //Used to understand that the AI has completed their throw card thing.
    public bool aiCardThrown;

    [Header("UI Components")]
    public Transform aiHandUI;

    [Header("Card Templates")]
    public GameObject unitCard;
    public GameObject spellCard;

    [Header("Selected Card")]
    public CardObject selectedCardObject;

    [Header("Hand Card List")]
    public List<GameObject> shuffledList = new List<GameObject>();
    public List<GameObject> aiHandList = new List<GameObject>();

    /// <summary>
    /// The text labels that show deck and graveyard counts are refreshed after every deck or
    /// graveyard change.
    /// </summary>
    private AIDebugCanvasScript dcs;
    private GameManager gm;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        dcs = GetComponent<AIDebugCanvasScript>();
        // The deck is built from the serialized deck list and shuffled once, after its size is
        // first shown.
        deck = new AIDeckScript(deckList);
        hand = new AIHandScript();
        grave = new AIGraveyardScript();

        gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();

        dcs.AIUpdateDeckCount(deck.GetAIDeckSize());
        dcs.AIUpdateGraveyardCount(grave.GetAIGraveyardSize());

        deck.ShuffleAIDeckList();
    }

    // Update is called once per frame
    void Update()
    {
        // On the first frame four cards are drawn. didDraw is then set so the second-player branch
        // below does not add a fifth card on the same turn.
        if (firstTurn)
        {
            AIDrawFromDeck();
            AIDrawFromDeck();
            AIDrawFromDeck();
            AIDrawFromDeck();
            firstTurn = false;
            didDraw = true;
        }

        // Draws one card when it is the second player's turn and didDraw is false. Setting didDraw
        // stops a draw on every frame after that.
        if (!firstTurn && gm.playerTurn == (int) GameManager.PlayerTurn.secondPlayer && !didDraw)
        {
            AIDrawFromDeck();
            didDraw = true;
        }

        // StartCoroutine runs ShowCardThenPlayIt up to its first yield at once, and that sets
        // aiUsedCard. So the next frame does not start a second coroutine.
        if(!aiUsedCard && GameManager.instance.playerTurn.Equals((int) GameManager.PlayerTurn.secondPlayer))
        {
            StartCoroutine(ShowCardThenPlayIt());
        }
    }

    public IEnumerator ShowCardThenPlayIt()
    {
        // This must be set before the first yield, or Update would start a new coroutine on each
        // frame of the wait.
        aiUsedCard = true;
        // The realtime wait ignores Time.timeScale, but the display wait below uses scaled time.
        yield return new WaitForSecondsRealtime(2f);
        SetRandomCardFromHandToSelected();

        // A strict check: with health 5 and manaCost 5 the card is not played, so paying a cost
        // never brings the building to zero or below.
        if (selectedCardObject != null && GameManager.instance.blueBuilding.health > selectedCardObject.manaCost)
        {
            CardSystemScript.instance.PopulateCardToDisplay(selectedCardObject);
            yield return new WaitForSeconds(2);
            CardSystemScript.instance.TurnOffCardDisplay();
            AIUseCard();
        }
        else
        {
            //Skip turn. AI has no card it can play.
            aiCardThrown = true;
        }
    }

    /// <summary>
    /// An empty deck returns null, and in that case fatigueDamage is applied to the blue building
    /// instead of a draw.
    /// </summary>
    public void AIDrawFromDeck()
    {
        //First Chooses a random card from the deck list
        CardObject TempcardObject = deck.AIDrawCard();

        if (TempcardObject != null)
        {
            dcs.AIUpdateDeckCount(deck.GetAIDeckSize());

            //Adds the card to the hand
            if (hand.GetAICurrentHandSize() < hand.GetAIMaxHandSize())
            {
                // A unit card uses the unitCard template and any other type uses spellCard,
                // following DrawnCardType.
                int cardType = DrawnCardType(TempcardObject);

                if (cardType == 1)
                {
                    GameObject temp = Instantiate(unitCard, aiHandUI);
                    temp.GetComponent<CardDisplay>().card = TempcardObject;
                    hand.AIAddCard(temp);
                    Debug.Log(hand.GetAICurrentHandSize());
                }
                else if (cardType == 0)
                {
                    GameObject temp = Instantiate(spellCard, aiHandUI);
                    temp.GetComponent<CardDisplay>().card = TempcardObject;
                    hand.AIAddCard(temp);
                    Debug.Log(hand.GetAICurrentHandSize());
                }
            }
            else
            {
                grave.AIAddCard(TempcardObject);
                dcs.AIUpdateGraveyardCount(grave.GetAIGraveyardSize());
            }
        }
        else
        {
            Debug.Log("There are no more cards in  deck, do fatigue damage or something");

            Unit blueBuilding = GameManager.instance.blueBuilding.GetComponent<Unit>();

            DamageIcon damageIcon = Instantiate(GameManager.instance.blueBuilding.damageIcon,
                GameManager.instance.blueBuilding.transform.position, Quaternion.identity);
            damageIcon.Setup(fatigueDamage);
            GameManager.instance.blueBuilding.health -= fatigueDamage;
            UnitsPanel.UpdateThisUnitsPanel(blueBuilding);
            
        }
    }

    /// <summary>
    /// Returns 1 for units and 0 for spells. Any other card type also falls through to 0.
    /// </summary>
    public int DrawnCardType(CardObject card)
    {
        if(card.cardType == CardType.spell)
        {
            return 0;
        }
        else if (card.cardType == CardType.unit)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift items that are still to be checked.
    /// Destroyed Unity objects compare equal to null and are removed.
    /// </summary>
    public void RemoveMissingsFromList()
    {
        for(int i = blueUnits.Count - 1; i > -1; i--)
        {
            if(blueUnits[i] == null)
            {
                blueUnits.RemoveAt(i);
            }
        }
    }

    public void AIUseCard()
    {
        // Checks hand size and cost again, because the hand or the building's health may have
        // changed during the display waits.
        if(hand.GetAICurrentHandSize() > 0 && GameManager.instance.blueBuilding.health > selectedCardObject.manaCost)
        {
            aiCardUsageSystem.PlayCard();

            // If the effect did not mark the card used (no unit to buff, no free tile), the card
            // stays in hand and aiCardThrown is not set here.
            if(aiCardUsageSystem.aiSelectedCard.GetComponent<AIUseableCard>().useableCardUsed)
            {
                // Reloads hand and graveyard from the AICardSystemScript that sits on the
                // GameManager's object.
                hand = FindObjectOfType<GameManager>().GetComponent<AICardSystemScript>().hand;
                grave = FindObjectOfType<GameManager>().GetComponent<AICardSystemScript>().grave;

                // The card data is copied into AIUseableCard before the hand object is removed and
                // destroyed, so the graveyard gets the CardObject and not the GameObject.
                aiCardUsageSystem.aiSelectedCard.GetComponent<AIUseableCard>().cardObject = aiCardUsageSystem.aiSelectedCard.GetComponent<CardDisplay>().card;
                hand.AIRemoveCard(aiCardUsageSystem.aiSelectedCard);
                grave.AIAddCard(aiCardUsageSystem.aiSelectedCard.GetComponent<AIUseableCard>().cardObject);
                dcs.AIUpdateGraveyardCount(grave.GetAIGraveyardSize());
                Destroy(aiCardUsageSystem.aiSelectedCard);
                // Clears the selection so that the destroyed object is not used again on the next
                // turn.
                aiCardUsageSystem.aiSelectedCard = null;

                // Turns off every AIUseableCard in the scene, not just the one played.
                AIUseableCard[] aiCardsInHand = GameObject.FindObjectsOfType<AIUseableCard>();

                foreach (AIUseableCard card in aiCardsInHand)
                {
                    card.enabled = false;
                }

                aiCardThrown = true;

                Tile.ResetTilesWhereToSpawn();
            }
        }
        else
        {
            //Skip turn. AI has no cards.
            aiCardThrown = true;
        }
    }

    //Gets a random card from the hand list and then sets it to the selected card.
    public void SetRandomCardFromHandToSelected()
    {
        // Cleared first, so that if no card qualifies, selectedCardObject stays null and
        // ShowCardThenPlayIt skips the turn.
        selectedCardObject = null;
        shuffledList.Clear();
        //Get a copy of all the cards in the opponents hand to be used to choose from.
        //Shuffle the list.
        shuffledList = aiHandList.OrderBy(x => Random.value).ToList();       

        //Goes through the list and ONLY accepts card types that can be used if it was selected.
        foreach(GameObject card in shuffledList)
        {
            CardObject tempCard = card.GetComponent<CardDisplay>().card;

            if(GameManager.instance.blueBuilding.health > tempCard.manaCost)
            {
                if(tempCard.cardType == CardType.unit)
                {
                    //This is the selected card now.
                    aiCardUsageSystem.aiSelectedCard = card;
                    selectedCardObject = tempCard;
                }
                else if(tempCard.cardType == CardType.spell)
                {
                    //Checks if you have enough units to use the card. Buff cards.
                    if(blueUnits.Count > 0)
                    {
                        //This is the selected card now.
                        aiCardUsageSystem.aiSelectedCard = card;
                        selectedCardObject = tempCard;
                    }
                }
            }
        }
    }
}
