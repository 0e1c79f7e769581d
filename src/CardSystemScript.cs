using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player deck, hand and discard pile, card drawing, and the large card view.
/// </summary>
public class CardSystemScript : MonoBehaviour
{
    public static CardSystemScript instance;

    [SerializeField]
    private DeckListObject deckList;
    private DeckScript deck;

    //This is the player hand
	public HandScript hand;

    //This is the player graveyard
    public GraveyardScript grave;
	#region UI COMPONENTS
	[Header("UI Components")]
	public Transform playerHandUI;

	#endregion

	#region CARD TEMPLATES
	[Header("Card Templates")]
	public GameObject unitCard;
    public GameObject spellCard;

    #endregion

    #region ViewedCard
    [Header("ViewedCard")]
    public CardObject viewedCard;
    public Vector2 targetToMoveTo;
    #endregion

    #region UnitCard
    [Header("UnitCardToDisplay")]
    public Text unitManaCostText;
    public Text unitNameText;
    public Text unitDescriptionText;
    public Image unitCardImage;
    public Text unitAttackText;
    public Text unitHealthText;
    public Image unitArtworkImage;
    public Text unitCardType;
    public GameObject unitDescriptionContainer;
    #endregion

    #region SpellCard
    [Header("SpellCardToDisplay")]
    public Text spellManaCostText;
    public Text spellNameText;
    public Text spellDescriptionText;
    public Image spellCardImage;
    public Image spellArtworkImage;
    public Text spellCardType;
    #endregion

    //This is the hand and the graveyard card to display.
    [Header("CardToDisplayReferences")]
    public GameObject spellCardToDisplay;
	public GameObject unitCardToDisplay;

    #region For Dragging
    [Header("For Dragging")]
    public bool isDraggingCard = false;
    #endregion

    #region FatigueDamage
    [Header("Fatigue Damage")]
    public int fatigueDamage;
    #endregion

    public bool didPlayerDrawCard = false;
    private DebugCanvasScript dcs;
    private GameManager gm;
    /// <summary>
    /// Neither timer value is read anywhere in this class.
    /// </summary>
    private float holdTime = 0.8f;
    private float acumTime = 0.0f;

    #region Awake
    void Awake()
	{
        instance = this;
    }
	#endregion

	#region Start
	// Start is called before the first frame update
	void Start()
    {
		gm = FindObjectOfType<GameManager>().GetComponent<GameManager>();
		dcs = GetComponent<DebugCanvasScript>();

		//Creates a new unity object for deck
		deck = new DeckScript(deckList);
		//Creates a new unity object for hand
		hand = new HandScript();
        grave = new GraveyardScript();

        //Shuffle the deck
        deck.ShuffleDeckList();

        // Opening hand of four; each draw also plays the draw sound.
        DrawFromDeck();
		DrawFromDeck();
		DrawFromDeck();
		DrawFromDeck();

		// Counts as this turn's draw so Update does not draw a fifth card at once.
		didPlayerDrawCard = true;

		dcs.UpdateDeckCount(deck.GetDeckSize());
        dcs.UpdateGraveyardCount(grave.GetGraveyardSize());

    }
	#endregion

	#region Update
	void Update()
	{
		#region FirstTurn
		// From the second turn on, draws one card when it is the player's turn and no draw has
		// been made yet. Something outside this class must set the flag back to false each turn.
		if (GameManager.instance.playerTurn == (int) GameManager.PlayerTurn.firstPlayer && !didPlayerDrawCard && GameManager.instance.currentTurn > 1)
		{
			DrawFromDeck();
			didPlayerDrawCard = true;
		}
		#endregion

	}
	#endregion

	#region Draw Methods
	public void DrawFromDeck()
	{
        AudioManager.instance.PlaySFX(AudioManager.instance.drawCardSound);
		GameObject cardObject;
		CardObject newCard = deck.DrawCard();

        //If the deck is not empty, the next logic applies
        if (newCard != null)
		{
            //First update the deck and draw panel during the game
            dcs.UpdateDeckCount(deck.GetDeckSize());

            //If the hand is not full, the next logic applies
            if (hand.GetCurrentHandSize() < hand.getMaxHandSize()) {


                // DrawnCardType gives 1 for units and 0 for spells, each with its own template.
                int cardType = DrawnCardType(newCard);
                
                //CardType of unit
                if (cardType == 1)
                {   
                    //Instantiate a UI Panel called cardObject with transform of the UI hand of the player
                    cardObject = Instantiate(unitCard, playerHandUI);

                    //Set the Object Right From Instantiation
                    cardObject.GetComponent<CardDisplay>().card = newCard;

                    //Adding it into the hand which is a list.
                    hand.AddCard(cardObject);
                    gm.drawButton.interactable = false;
                    Debug.Log(hand.GetCurrentHandSize());
                }

                //CardType of Spell
                else if (cardType == 0)
                {
                    //Instantiate a UI Panel called cardObject with transform of the UI hand of the player
                    cardObject = Instantiate(spellCard, playerHandUI);

                    cardObject.GetComponent<CardDisplay>().card = newCard;

                    //Adding it into the hand which is a list.
                    hand.AddCard(cardObject);
                    gm.drawButton.interactable = false;
					Debug.Log(hand.GetCurrentHandSize());
				}
			}
			//Else add to play graveyard
			else
			{
				grave.AddCard(newCard);
				gm.drawButton.interactable = false;
				dcs.UpdateGraveyardCount(grave.GetGraveyardSize());
            }

        }

        //The deck is empty, the next logic applies
		else
		{
			Debug.Log("There are no more cards in  deck, do fatigue damage or something");

            //Do Fatigue Damage
            //Damage The Unit
            Unit redBuilding = GameManager.instance.redBuilding.GetComponent<Unit>();

			DamageIcon damageIcon = Instantiate(GameManager.instance.redBuilding.damageIcon, GameManager.instance.redBuilding.transform.position, Quaternion.identity);
			damageIcon.Setup(fatigueDamage);
			// The building's health bar is not refreshed here, unlike the card effects, which call
			// UpdateBuildingHealthOnChange.
			GameManager.instance.redBuilding.health = GameManager.instance.redBuilding.health - fatigueDamage;

			//Update the health stuff on the building
			UnitsPanel.UpdateThisUnitsPanel(redBuilding);
		}
	}

	// This methods returns an int that indicates the card's cardType
	public int DrawnCardType(CardObject card)
	{
        if (card.cardType == CardType.spell)
        {
            return 0;
        }

        else if (card.cardType == CardType.unit)
        {
            return 1;
        }

        else return 0;

    }
	#endregion

	#region Card To Display Methods
	//This method populates the card to display depending on the click
	public void PopulateCardToDisplay(CardObject card)
	{
        // A null card leaves the current view unchanged.
        if (card == null) return;

		//CardType of unit
		if (card.cardType == CardType.unit)
        {
            unitManaCostText.text = card.manaCost.ToString();
            unitNameText.text = card.cardName;
			unitCardImage.sprite = card.cardImage;
			unitArtworkImage.sprite = card.artwork;
            unitAttackText.text = card.attack.ToString();
            unitHealthText.text = card.health.ToString();
            unitDescriptionText.text = card.description;
            unitCardType.text = card.cardType.ToString().ToUpper();

            // Hides the description box when the text is empty or whitespace only.
            if(string.IsNullOrWhiteSpace(card.description) || card.description == string.Empty){
                unitDescriptionContainer.SetActive(false);
            }

            else {
                unitDescriptionContainer.SetActive(true);
            }

			unitCardToDisplay.SetActive(true);
        }
        
        //CardType of spell
        else if (card.cardType == CardType.spell)
        {
            spellCardImage.sprite = card.cardImage;
            spellArtworkImage.sprite = card.artwork;
            spellNameText.text = card.cardName;
            spellManaCostText.text = card.manaCost.ToString();
            spellDescriptionText.text = card.description;
            spellCardToDisplay.SetActive(true);
            spellCardType.text = card.cardType.ToString().ToUpper();
        }

    }

    /// <summary>
    /// Hides both card views, whichever one is showing.
    /// </summary>
    public void TurnOffCardDisplay()
	{
        spellCardToDisplay.SetActive(false);
        unitCardToDisplay.SetActive(false);
	}
    #endregion

}
