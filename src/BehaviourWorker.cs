using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on a hidden object kept across scene loads, made on first use and again if
/// destroyed.
/// </summary>
public class BehaviourWorker : MonoBehaviour
{
    private static BehaviourWorker worker;

    public static void RunEnumerator(IEnumerator enumerator)
    {
        if (worker == null)
        {
            var go = new GameObject("[BehaviourWorker]");
            DontDestroyOnLoad(go);
            worker = go.AddComponent<BehaviourWorker>();
        }
        worker.StartCoroutine(enumerator);
    }
}
