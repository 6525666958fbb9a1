/*
 * Keeps a networked character in sync across peers and runs its animation-driven states. The
 * input-authority peer writes its saved data into a networked struct, and each change to it calls
 * UpdateByData on every peer, which rebuilds the local data, appearance and head panel. StatEnter
 * and StatExit work as a pair: entering stores the position and locks movement, and exiting
 * restores both and runs the state's end action. Spawned fills the static Agents registry and
 * Despawned empties it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Fusion;
using DorveBex.Kekos.CharacterEditorScene.Customization;
using UnityEngine;

public partial class Agent : NetworkBehaviour, IInteractable
{
    public bool isPlayer => GetComponent<Player>() != null;
    /// <summary>
    /// Keyed by the state authority's player. Spawned uses Add, so a second agent with the same key
    /// throws.
    /// </summary>
    public static Dictionary<PlayerRef, Agent> Agents = new Dictionary<PlayerRef, Agent>();

    //------------
    [SerializeField] 
    private AgentAppearance mAppearance;
    [SerializeField] [Tooltip("Head panel transform")]
    private Transform panelPosition;
    [Tooltip("Head panel")] [SerializeField]
    private AgentCanvas headPanel;
    [SerializeField] [Tooltip("Objects that will be destroyed if not Object.HasStateAuthority")]
    private UnityEngine.Object[] playerObjects;

    /// <summary>
    /// Each assignment fires UpdateAgentData, which runs UpdateByData on every peer.
    /// </summary>
    [Networked(OnChanged = nameof(UpdateAgentData))]
    private AgentDataStruct agentDataNetworked { get; set; }

    private AgentData agentData;
    private AgentStat currentStat;
    private Vector3 posCache;

    public string NickName => agentData.name;
    public Animator mAnimator { get; private set; }

    protected Transform mT { get; private set; }

    protected virtual void Awake()
    {
        mT = transform;
    }

    public override void Spawned()
    {
        Agents.Add(Object.StateAuthority, this);
        if (!Object.HasStateAuthority)
        {
            // Remote copies drop these local-only objects and get a kinematic body, so physics
            // does not move them.
            foreach (var co in playerObjects) Destroy(co);

            gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
        // Cleared on every peer once handled.
        playerObjects = null;

        if (Object.HasInputAuthority)
        {
            var data = SaveManager.MyAgentData;
            // With no saved data, the agent goes out named "Undefined" with no appearance.
            if (data == null)
                data = new AgentData("Undefined");
            agentDataNetworked = new AgentDataStruct(data);
            GameEvents.onPlayerDataChange += OnPlayerDataChange;
            mAnimator = GetComponentInChildren<Animator>();

            //Stats handling
            mAnimator.GetComponent<AgentAnimationEventHandler>().onStatAnimationEnd += onStatAnimationEnd;
        }

    } //Spawned

    public void UpdateClothing(UpdateCustomizationModel data)
    {
        // AgentData is a class, so ad aliases agentData and the change reaches the local copy
        // before it is saved and pushed to the network.
        var customization = UpdateCustomizationModel.UpdateSaveCustomizationModel(mAppearance.data, data);
        var ad = agentData;
        ad.appearance = customization;
        SaveManager.MyAgentData = ad;
        agentDataNetworked = new AgentDataStruct(ad);
    }

    private void OnPlayerDataChange(AgentData data)
    {
        agentDataNetworked = new AgentDataStruct(data);
    }

    public void UpdateByData()
    {
        agentData = AgentDataStruct.Convert(agentDataNetworked);
        mAppearance.Init(agentData.appearance);
        headPanel.Init(agentData);
    }

    public static void UpdateAgentData(Changed<Agent> playerData)
    {
        playerData.Behaviour.UpdateByData();
    }

    //-------STATES-------

    public bool isInStat => currentStat != null;

    [NonSerialized] public bool isExitableStat = true;
    [NonSerialized] public bool canMove = true;

    public void StatEnter(AgentStat stat)
    {
        currentStat = stat;
        // Cached so StatExit can tween back to this spot.
        posCache = mT.position;
        canMove = false;
        mAnimator.SetBool(stat.parameterName, true);
        mAnimator.applyRootMotion = true;
        if (stat.hasProperPosition)
        {
            // Moves over 0.5 s while the yaw snaps at once; pitch and roll are zeroed.
            mT.DOMove(stat.properPosrot.position, 0.5f);
            mT.eulerAngles = new Vector3(0f, stat.properPosrot.eulerAngles.y, 0);
        }

        if (Object.HasInputAuthority && stat.isContinuous)
        {
            GameEvents.Fire_onCameraMode(stat.cameraMode);
            GameEvents.Fire_onOpenInfo("\"E\" to leave");
        }
    }

    public void StatExit()
    {
        if (!isInStat)
        {
            Debug.LogWarning("Agent " + name + " wasn't in state");
            return;
        }

        mAnimator.SetBool(currentStat.parameterName, false);
        mAnimator.applyRootMotion = false;

        // Root motion may have shifted the animator's child, so this eases it back under the root
        // in 0.3 s.
        mAnimator.transform.DOLocalMove(Vector3.zero, 0.3f);
        mAnimator.transform.DOLocalRotate(Vector3.zero, 0.3f);
        if (currentStat.hasProperPosition)
        {
            mT.DOMove(posCache, 0.5f);
        }

        canMove = true;
        if (Object.HasInputAuthority && currentStat.isContinuous)
        {
            GameEvents.Fire_onCameraMode(CameraMode.ThirdPerson);
            GameEvents.Fire_onCloseInfo();
        }

        // The end action runs while currentStat is still set; clearing it afterwards takes the
        // agent out of the state.
        currentStat.onEndAction?.Invoke();
        currentStat = null;

    }

    private void onStatAnimationEnd(AnimationEvent obj)
    {
        // Only one-shot stats end on this event; continuous ones wait for an explicit StatExit.
        if (isInStat && !currentStat.isContinuous)
            StatExit();
    }
    
    #region IInteractable

        public string GetInteractionName()
        {
            return "Chat";
        }

        public bool CanInteract()
        {
            return enabled;
        }

        public Vector3 GetPanelAnchorPos()
        {
            return panelPosition.position;
        }

         public Vector3 GetPos()
        {
            return mT.position;
        }

        public void OnInteract(Agent agent)
        {
        }

    #endregion 

    public override void Despawned(NetworkRunner runner, bool hasState)
    {
        Agents.Remove(Object.StateAuthority);
    }



}
