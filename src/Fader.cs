/*
 * Fades a child Image in or out over one second whenever MenuEvents.onFaderActive fires, then runs
 * the callback passed with the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    Image fadeImage;

    private void Awake()
    {
        fadeImage = GetComponentInChildren<Image>();

        MenuEvents.onFaderActive += (action) =>
        {
            StartCoroutine(MapSceneTransitionCR(action));
        };
    }

    IEnumerator MapSceneTransitionCR(Action action = null)
    {
        var timer = 0f;
        var duration = 1f;
        var cachedA = fadeImage.color.a;
        // The target flips the current state: a fully opaque alpha of 1 fades to 0, and any other
        // alpha, such as 0 or 0.4, fades to 1.
        var targetA = Convert.ToInt32(cachedA != 1);
        while (timer < duration)
        {
            timer += Time.deltaTime;
            var val = Mathf.Lerp(cachedA, targetA, timer / duration);
            var temp = fadeImage.color;
            temp.a = val;
            fadeImage.color = temp;
            yield return null;
        }

        action?.Invoke();
    }
}
