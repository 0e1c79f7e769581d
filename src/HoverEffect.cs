/*
 * Grows the object uniformly by hoverAmount on mouse enter and undoes it on exit.
 */
using UnityEngine;

public class HoverEffect : MonoBehaviour
{
    public float hoverAmount;

    private void OnMouseEnter()
    {
        transform.localScale += Vector3.one * hoverAmount;
    }

    private void OnMouseExit()
    {
        transform.localScale -= Vector3.one * hoverAmount;
    }
}
