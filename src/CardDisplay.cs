/*
 * Fills a card's UI texts and images from its CardObject once in Start, choosing the fill by the
 * card type's integer value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay : MonoBehaviour
{
    /// <summary>
    /// Must be set before Start runs, or reading card.cardType throws on null.
    /// </summary>
    public CardObject card;

    // UI Text References
    public Text manaCostText;
    public Text nameText;
    public Text descriptionText;
    public Image cardImage;
    public Text attackText;
    public Text healthText;
    private int cardType;
    public Image artworkImage;

    // Start is called before the first frame update
    void Start()
    {
        // Value 0 fills name, cost, description and both images; 1 also fills attack and health;
        // any other value leaves the UI unchanged.
        cardType = (int)card.cardType;
   
        if (cardType == 0)
        {
            populateSpellCard();
        }

        else if (cardType == 1)
        {
            populateUnitCard();
        }
    }

    private void populateSpellCard()
	{
        manaCostText.text = card.manaCost.ToString();
        nameText.text = card.cardName;
        descriptionText.text = card.description;
        cardImage.sprite = card.cardImage;
        artworkImage.sprite = card.artwork;
	}

    private void populateUnitCard()
	{
        manaCostText.text = card.manaCost.ToString();
        nameText.text = card.cardName;
        descriptionText.text = card.description;
        artworkImage.sprite = card.artwork;
        cardImage.sprite = card.cardImage;
        attackText.text = card.attack.ToString();
        healthText.text = card.health.ToString();
	}

}
