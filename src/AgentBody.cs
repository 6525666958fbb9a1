/*
 * Holds a serialized Animator and a clothes object for a character body.
 */
using UnityEngine;

public class AgentBody : MonoBehaviour
{
    [field: SerializeField] public Animator mAnimator { get; private set; }

    [SerializeField] private GameObject clothes;

    public void SetCloth(int clothId)
    {
    }
}
