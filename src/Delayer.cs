using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay, on the BehaviourWorker, so a scene load does not cancel it.
/// </summary>
public static class Delayer
{
    public static void Delay(float seconds, Action action)
    {
        BehaviourWorker.RunEnumerator(DelayCR(seconds, action));
    }

    private static IEnumerator DelayCR(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
