/*
 * Quest part that counts collect events while active, one step per event.
 */
using UnityEngine;


namespace MissionSystem
{
    [CreateAssetMenu(fileName = "CollectQuest", menuName = "Quest/Collect")]
    public class CollectQuestPartSC : QuestPartSC
    {
        public override void Activate()
        {
            GameEvents.onCollected += Collected;
        }

        public override void Deactivate()
        {
            GameEvents.onCollected -= Collected;

        }

        /// <summary>
        /// Adds to the saved value, so with a maximum of five the fifth collection completes it.
        /// </summary>
        void Collected()
        {
            //update progress
            questProgress++;
        }
    }
}
