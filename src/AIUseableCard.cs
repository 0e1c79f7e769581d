using UnityEngine;

/// <summary>
/// Marks a card object in the AI hand and finds the scene parts it needs when it starts.
/// </summary>
public class AIUseableCard : MonoBehaviour
{
	public CardObject cardObject;
	private CanvasGroup cvGroup;
	private AICardUsageSystem aiCardSystem;
	private AIHandScript hand;
	private AIGraveyardScript grave;
	private AIDebugCanvasScript dcs;

	public bool useableCardUsed = false;
	public bool aiUsedCard = false;
	public bool aiCardWasUsed = false;
	
    // Start is called before the first frame update
    void Start()
    {
		// Needs a GameManager in the scene carrying an AIDebugCanvasScript, or this throws on
		// start.
		dcs = FindObjectOfType<GameManager>().GetComponent<AIDebugCanvasScript>();
		cvGroup = GetComponent<CanvasGroup>();
		// The card's parent must carry an AICardUsageSystem; a card held anywhere else gets null
		// here.
		aiCardSystem = transform.parent.GetComponent<AICardUsageSystem>();
		cardObject = GetComponent<CardDisplay>().card;
	}

    // Update is called once per frame
    void Update()
    {
    }
}
