using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoToMap()
    {
        // The scene named "LevelMap" must be in the build settings or loading fails.
        SceneManager.LoadScene("LevelMap");
    }
}
