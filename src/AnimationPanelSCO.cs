/*
 * An asset holding one gesture's data: the name, description and sprite shown in the UI, the ID
 * sent on hover, and the animator parameter name sent when the gesture is chosen.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationPanel", menuName = "Animation")]
public class AnimationPanelSCO : ScriptableObject
{
    public string animationName;
    public string animationDescription;
    public Sprite animationImage;
    public int animationID;
    public bool isRootMotion;
    public string parameterName;

    public Sprite GetSprite()
    {
        return animationImage;
    }

    public string GetAnimationName()
    {
        return animationName;
    }

    public string GetAnimationDescription()
    {
        return animationDescription;
    }
}
