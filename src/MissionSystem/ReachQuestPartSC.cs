/*
 * Quest part completed when the player reaches the place whose ID is set on this asset.
 */
using UnityEngine;


namespace MissionSystem
{
    [CreateAssetMenu(fileName = "ReachQuest", menuName = "Quest/Reach")]
    public class ReachQuestPartSC : QuestPartSC
    {
        [SerializeField]
        private int placeId;

        public override void Activate()
        {
            GameEvents.onReachPlace += onReachPlace;
        }

        public override void Deactivate()
        {
            GameEvents.onReachPlace -= onReachPlace;
        }

        /// <summary>
        /// The parameter shadows the field, hence the explicit this.
        /// </summary>
        void onReachPlace(int placeId)
        {
            // Events for other places are ignored and leave progress unchanged.
            if (placeId == this.placeId)
            {
                //update progress
                questProgress = 1;
            }
        }
    }
}
