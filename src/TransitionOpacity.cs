/*
 * Fades a UI hierarchy in each time its object is enabled and makes it fully transparent when
 * disabled, so each enable starts from invisible. Unity stops this object's coroutines when it is
 * deactivated, which ends any fade in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransitionOpacity : MonoBehaviour
{
    public float overTime;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnEnable()
    {
        StartCoroutine(TransitionToNormalColor());
    }

    void OnDisable()
    {
        TurnOnOpacity();
    }

    public IEnumerator TransitionToNormalColor()
    {
        var startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            foreach (var image in gameObject.GetComponentsInChildren<Image>())
            {
                var opaqueColor = image.color;
                opaqueColor.a = 1;

                // Each frame lerps from the current color with a growing fraction, so alpha rises
                // faster than linearly; with overTime 0 the loop never runs.
                image.color = Color.Lerp(image.color, opaqueColor, (Time.time - startTime) / overTime);
            }
            foreach (var text in gameObject.GetComponentsInChildren<Text>())
            {
                var opaqueColor = text.color;
                opaqueColor.a = 1;

                text.color = Color.Lerp(text.color, opaqueColor, (Time.time - startTime) / overTime);
            }
            yield return null;
        }
    }

    public void TurnOnOpacity()
    {
        // Passing true includes inactive children, so hidden elements are also reset to alpha 0.
        foreach (var image in gameObject.GetComponentsInChildren<Image>(true))
        {
            var clearColor = image.color;
            clearColor.a = 0;

            image.color = clearColor;
        }
        foreach (var text in gameObject.GetComponentsInChildren<Text>(true))
        {
            var clearColor = text.color;
            clearColor.a = 0;

            text.color = clearColor;
        }
    }
}
