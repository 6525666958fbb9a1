/*
 * Local player singleton: on Start it fetches its Agent and third-person controller, then waits in
 * a coroutine for the agent's animator before wiring it into the controller and announcing
 * readiness.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoSingleton<Player>
{
    public Interactor _interactor { get; private set; }
    /// <summary>
    /// Both accessors find the child Interactor on first use, so reads and writes work before
    /// anything else has assigned it.
    /// </summary>
    public bool canInteract
    {
        get
        {
            if (_interactor == null)
            {
                _interactor = GetComponentInChildren<Interactor>();
            }
            return _interactor.canInteract;
        }
        set
        {
            if (_interactor == null)
            {
                _interactor = GetComponentInChildren<Interactor>();
            }
            _interactor.canInteract = value;
        }
    }
    [field: SerializeField] public Transform playerCameraRoot { get; private set; }
    [field: SerializeField] public Transform playerParent { get; private set; }
    [System.NonSerialized]
    public bool canMove = true;
    
    public Agent mAgent { get; private set; }

    private StarterAssets.ThirdPersonController controller;

    void Start()
    {
        mAgent = GetComponent<Agent>();
        controller = GetComponent<StarterAssets.ThirdPersonController>();
        StartCoroutine(InitAnimatorCR());
    }
    private IEnumerator InitAnimatorCR()
    {
        // The events fire only after the controller holds the animator, so listeners never get a
        // player without one.
        yield return new WaitWhile(()=> mAgent.mAnimator == null);
        controller._animator = mAgent.mAnimator; 

        GameEvents.Fire_onSetTPSControl(true);
        GameEvents.Fire_onPlayerInitialized(this);
    }
}
