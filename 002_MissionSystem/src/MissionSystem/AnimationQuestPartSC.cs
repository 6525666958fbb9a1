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
        /// The set lives only in memory, so after a restart counting begins from zero even though
        /// saved progress stays.
        /// </summary>
        HashSet<string> animationIndexPlayed = new HashSet<string>();
        public override void Activate()
        {
            GameEvents.onGestureAnimation += GestureAnimation;
        }

        public override void Deactivate()
        {
            GameEvents.onGestureAnimation -= GestureAnimation;
        }

        void GestureAnimation(string animationIndex)
        {
            animationIndexPlayed.Add(animationIndex);

            //update progress
            questProgress = animationIndexPlayed.Count;
        }
    }
}
