/*
 * A component with empty Start and Update that adds no behaviour.
 */
using UnityEngine;

public class LevelMapCanvas : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
