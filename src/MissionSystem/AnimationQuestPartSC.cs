using UnityEngine;
using System.Collections.Generic;


namespace MissionSystem
{
    /// <summary>
    /// Progress is the number of distinct animation names played; repeating one does not count
    /// again.
    /// </summary>
    [CreateAssetMenu(fileName = "AnimationQuest", menuName = "Quest/Animation")]
    public class AnimationQuestPartSC : QuestPartSC
    {
        /// <summary>
        /// Saved on the device beside the progress, so a restart goes on counting from the
        /// gestures already played.
        /// </summary>
        HashSet<string> animationIndexPlayed = new HashSet<string>();
        public override void Activate()
        {
            animationIndexPlayed.UnionWith(PlayerPrefs.GetString("QuestAnimations" + ID).Split('|', System.StringSplitOptions.RemoveEmptyEntries));
            GameEvents.onGestureAnimation += GestureAnimation;
        }

        public override void Deactivate()
        {
            GameEvents.onGestureAnimation -= GestureAnimation;
        }

        void GestureAnimation(string animationIndex)
        {
            animationIndexPlayed.Add(animationIndex);
            PlayerPrefs.SetString("QuestAnimations" + ID, string.Join("|", animationIndexPlayed));

            //update progress
            questProgress = animationIndexPlayed.Count;
        }
    }
}
