/*
 * Quest part finished by one GameEvents.onBuyMetalandUsed event: Activate subscribes the handler,
 * Deactivate removes it, and the handler sets progress to one.
 */
using UnityEngine;
using DorveBex.Kekos.CharacterEditorScene.Customization;

namespace MissionSystem
{
    [CreateAssetMenu(fileName = "BuyMetalandQuest", menuName = "Quest/BuyMetaland")]
    public class BuyMetalandQuestPartSC : QuestPartSC
    {
        public override void Activate()
        {
            GameEvents.onBuyMetalandUsed += onBuyMetalandUsed;
        }

        public override void Deactivate()
        {
            GameEvents.onBuyMetalandUsed -= onBuyMetalandUsed;
        }

        /// <summary>
        /// Assigning questProgress saves it and raises onProgressed; one meets the default maximum,
        /// so a single event completes the quest.
        /// </summary>
        void onBuyMetalandUsed()
        {
            //update progress
            questProgress = 1;
        }
    }
}
