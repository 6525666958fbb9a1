/*
 * Quest part completed by one dress-use event while subscribed between Activate and Deactivate.
 */
using UnityEngine;


namespace MissionSystem
{
    [CreateAssetMenu(fileName = "DressQuest", menuName = "Quest/Dress")]
    public class DressQuestPartSC : QuestPartSC
    {
        public override void Activate()
        {
            GameEvents.onDressUsed += onDressUsed;
        }

        public override void Deactivate()
        {
            GameEvents.onDressUsed -= onDressUsed;
        }

        /// <summary>
        /// Sets progress to one; repeats leave it unchanged.
        /// </summary>
        void onDressUsed()
        {
            //update progress
            questProgress = 1;
        }
    }
}
