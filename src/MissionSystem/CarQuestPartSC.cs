/*
 * Quest part completed once a car-use event arrives while it is active.
 */
using UnityEngine;

namespace MissionSystem
{
    [CreateAssetMenu(fileName = "CarQuest", menuName = "Quest/Car")]
    public class CarQuestPartSC : QuestPartSC
    {
        public override void Activate()
        {
            GameEvents.onCarUsed += onCarUsed;
        }

        public override void Deactivate()
        {
            GameEvents.onCarUsed -= onCarUsed;
        }

        /// <summary>
        /// Sets rather than adds, so repeated events keep progress at one.
        /// </summary>
        void onCarUsed()
        {
            //update progress
            questProgress = 1;
        }
    }
}
