/*
 * Component whose Start and Update callbacks are empty, so it adds no behaviour to its object.
 */
using UnityEngine;


public class Minimax : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
