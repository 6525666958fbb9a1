/*
 * Unity animation events call these private methods by name on the Animator's object. Each one
 * passes the event to its public Action field and does nothing when no one listens.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AgentAnimationEventHandler : MonoBehaviour
{
  public Action<AnimationEvent> onFootstep;
  public Action<AnimationEvent> onLand;
  public Action<AnimationEvent> onStatAnimationEnd;

  private void OnFootstep(AnimationEvent animationEvent)
  {
      onFootstep?.Invoke(animationEvent);
  }

  private void OnLand(AnimationEvent animationEvent)
  {
      onLand?.Invoke(animationEvent);
  }

    private void OnInteractiveAnimationEnd(AnimationEvent animationEvent)
    {
        onStatAnimationEnd?.Invoke(animationEvent);
    }
}
