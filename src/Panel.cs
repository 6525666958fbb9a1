/*
 * A base panel toggled by its key. With KeyDown set, each press flips the panel; without it, the
 * panel is open only while the key is held. SetActive keeps isActive and panelObject in step, and
 * the optional back button closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
    [SerializeField] Button backButton;
    [SerializeField] KeyCode keyCode;

    public GameObject panelObject;
    public PanelTypes panelType;
    public bool isActive;

    public bool KeyDown = true;

    private bool isPlayerInit = false;

    public virtual void Awake()
    {
        isActive = false;

        if (backButton != null)
        {
            backButton.onClick.AddListener(() =>
            {
                SetActive(false);
            });
        }

        GameEvents.onPlayerInitialized += (player) =>
        {
            isPlayerInit = true;
        };
    }

    public virtual void Update()
    {
        // Keys are ignored until onPlayerInitialized fires, because the next check reads the
        // Player singleton's agent.
        if(!isPlayerInit) { return; }

        if(MonoSingleton<Player>.Instance.mAgent.isInStat) { return; }
        if (KeyDown)
        {
            if (Input.GetKeyDown(keyCode))
            {
                Debug.Log("KeyDown");
                SetActive(!isActive);
            }

        }
        else
        {
            SetActive(Input.GetKey(keyCode));
        }
    }

    public virtual void SetActive(bool state)
    {
        if (panelObject == null)
        {
            Debug.LogError("PanelObject is null");
        }
        isActive = state;
        panelObject.SetActive(state);
    }
}
