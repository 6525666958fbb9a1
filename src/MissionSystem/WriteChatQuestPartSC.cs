/*
 * Quest part completed by one chat message sent while active, via GameEvents.onChatTexted.
 */
using UnityEngine;


namespace MissionSystem
{
    [CreateAssetMenu(fileName = "WriteChatQuest", menuName = "Quest/Write Chat")]
    public class WriteChatQuestPartSC : QuestPartSC
    {
        public override void Activate()
        {
            GameEvents.onChatTexted += ChatTexted;
        }

        public override void Deactivate()
        {
            GameEvents.onChatTexted -= ChatTexted;
        }

        /// <summary>
        /// Sets progress to one, the default maximum; later messages change nothing.
        /// </summary>
        void ChatTexted()
        {
            //update progress
            questProgress = 1;
        }
    }
}
