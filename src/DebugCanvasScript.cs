using UnityEngine;
using UnityEngine.UI;

public class DebugCanvasScript : MonoBehaviour
{
    public Text deckText;
    public Text graveyardText;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateDeckCount(int deckCount)
    {
        // Shows the count with a label, e.g. 12 gives "Deck: 12".
        deckText.text = "Deck: " + deckCount.ToString();
    }

    public void UpdateGraveyardCount(int graveyardCount)
    {
        graveyardText.text = "Graveyard: " + graveyardCount.ToString();
    }
}
