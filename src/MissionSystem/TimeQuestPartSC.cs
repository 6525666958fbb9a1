/*
 * Quest part that measures time played while active, resuming from the saved seconds and updating
 * progress once per second until it reaches the maximum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace MissionSystem
{
    [CreateAssetMenu(fileName = "TimeQuest", menuName = "Quest/Time")]
    public class TimeQuestPartSC : QuestPartSC
    {
        float startTime;
        public override void Activate()
        {
            // Backdates the start by the saved progress: with 30 saved and Time.time at 100,
            // timing starts at 70.
            startTime = Time.time - questProgress;
            BehaviourWorker.RunEnumerator(LazyUpdate());
        }

        IEnumerator LazyUpdate()
        {
            float playTime = Time.time - startTime;
            // Writes progress each second; the final write sets exactly the maximum, since elapsed
            // time may overshoot it.
            while (playTime < maxQuestProgress)
            {
                questProgress = playTime;
                yield return new WaitForSeconds(1);
                playTime = Time.time - startTime;
            }
            questProgress = maxQuestProgress;
        }
        public override void Deactivate()
        {
        }
    }
}
