/*
 * Plays an opening animation and a particle effect when interacted with, then after 0.6 seconds
 * activates the scene changer singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : Interactable
{
    [SerializeField] ElevatorState elevatorState;
    Animation animaton;

    public enum ElevatorState { Close, Open }

    [SerializeField] ParticleSystem particle;

    [Header("Animations")]
    [SerializeField] AnimationClip openClip;
    [SerializeField] AnimationClip closeClip;
    [SerializeField] string interactionName;
    
    void Awake()
    {
        animaton = GetComponent<Animation>();
    }
    
    public void SetElevatorState(ElevatorState state)
    {
        // If Awake found no Animation component, the call does nothing and does not even record
        // the new state.
        if (animaton == null)
            return;

        elevatorState = state;

        switch (elevatorState)
        {
            // Closing plays only the animation; the particle effect runs on opening alone.
            case ElevatorState.Close:
                animaton.clip = closeClip;
                animaton.Play();
                break;
            case ElevatorState.Open:
                animaton.clip = openClip;
                animaton.Play();
                particle.Play();
                break;
        }
    }



    public override string GetInteractionName()
    {
        return interactionName;
    }

    public override void OnInteract(Agent agent)
    {
        SetElevatorState(ElevatorState.Open);
        StartCoroutine(OnInteractCR());
    }

    IEnumerator OnInteractCR()
    {
        yield return new WaitForSeconds(0.6f);
        MonoSingleton<SceneChanger>.Instance.ActiveState(true);
    }
}
