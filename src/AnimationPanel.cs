/*
 * A gesture picker panel. Choosing a gesture closes the panel, gives the local player's agent an
 * AgentStat built from the gesture's parameter name and fires the gesture event. It also shows
 * hover descriptions, and it keeps the player's chat component once the player is initialized.
 */
using TMPro;
using UnityEngine;

public class AnimationPanel : Panel
{
    [SerializeField] private TMP_Text text;

    private Player_Chat chat;
    private bool isPlayerInit;
    private int cacheAnimationIndex = -1;

    public override void Awake()
    {
        base.Awake();

        GameEvents.onPlayerInitialized += (player) => 
        {
            chat = player.GetComponent<Player_Chat>();
        };
    }

    public void PrintText(string animationTxt)
    {
        text.text = animationTxt;
    }

    public override void SetActive(bool state)
    {
        base.SetActive(state);
   
    }

    public void SelectedAnimation(string parameterName)
    {
        AgentStat agentStat = new AgentStat(parameterName, false, true);

        SetActive(false);

        Player.Instance.mAgent.StatEnter(agentStat);
        GameEvents.Fire_onGestureAnimation(parameterName);
    }  

    public void HoverAnimation(int index)
    {
         // Only the first hovered index is kept; later hovers leave the cached value as it is.
         if (cacheAnimationIndex == -1)
            cacheAnimationIndex = index;
    }
}
