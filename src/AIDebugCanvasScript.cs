/*
 * Shows the enemy deck and graveyard sizes in two text labels. AICardSystemScript calls these
 * methods after its counts change.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIDebugCanvasScript : MonoBehaviour
{
    public Text aiDeckText;
    public Text aiGraveyardText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void AIUpdateDeckCount(int deckCount)
    {
        aiDeckText.text = "Deck: " + deckCount;
    }

    public void AIUpdateGraveyardCount(int graveyardCount)
    {
        aiGraveyardText.text = "Graveyard: " + graveyardCount;
    }
}
