/*
 * Steps the player through a fixed list of quest assets one at a time. The current index lives in
 * PlayerPrefs, and each write to it is also sent to PlayFab as a player statistic and announced
 * through GameEvents. Start activates the quest at that index and shows it on the panel. When that
 * quest's progress event reaches its maximum, the manager deactivates and detaches it, advances
 * the index and repeats, until MAX_QUEST is reached and the panel is hidden.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

namespace MissionSystem
{
    public class MissionManager : MonoBehaviour
    {
        [SerializeField]
        QuestPartSC[] quests;
        [SerializeField]
        QuestPanelUI questPanel;

        QuestPartSC currQuest;

        /// <summary>
        /// Number of quests played; the quests array needs at least this many entries, since
        /// indexes zero to seven are read from it.
        /// </summary>
        public const int MAX_QUEST = 8;
        public static int currentQuestIndex
        {
            get => PlayerPrefs.GetInt("CurrentQuestIndex",0);                 
            // Each write saves the index locally first, then reports it as the MissionProgress
            // statistic; the request result is only logged.
            set 
            {
                 PlayerPrefs.SetInt("CurrentQuestIndex", value);

                UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest()
                {
                    Statistics = new List<StatisticUpdate>()
                    {
                        new StatisticUpdate()
                        {
                            StatisticName = "MissionProgress",
                            Value = value,
                        }
                    }
                };

                PlayFabClientAPI.UpdatePlayerStatistics(request,
                    (UpdatePlayerStatisticsResult result) =>
                    {
                        Debug.Log("User statistics updated");
                    }, (PlayFabError error) =>
                    {
                        Debug.LogError(error.GenerateErrorReport());
                    }
                
                );
                GameEvents.Fire_onQuestIndexUpdated(value);
            }
        }
        void Start()
        {
            StepNextQuest();
        }

        /// <summary>
        /// Called through the current quest's onProgressed on every progress write, including the
        /// partial ones.
        /// </summary>
        void OnQuestProgressed(float newValue)
        {
            Debug.Log("OnQuestProgressed: " + newValue);
            questPanel.UpdateProgress(newValue);
            if (currQuest.maxQuestProgress <= newValue && currQuest != null)
            {
                Debug.Log("stepping " + currentQuestIndex);
                currQuest.Deactivate();
                // Detaches before advancing so the finished asset no longer drives this manager if
                // it fires again.
                currQuest.onProgressed -= OnQuestProgressed;
                currQuest = null;
                // Goes through the setter, so the new index is saved, reported and announced
                // before the next quest starts.
                currentQuestIndex++;
                StepNextQuest();
            }
        }
        void StepNextQuest()
        {
            Debug.Log("stepnext " + currentQuestIndex);
            // With the index at eight or more, no quest is activated and the panel stays hidden.
            if (MAX_QUEST <= currentQuestIndex)
            {
                Debug.Log("No more quest");
                questPanel.gameObject.SetActive(false);
                return;
            }

            currQuest = GetCurrentQuest();
            // Shown level is one-based: index zero appears as 1/8.
            questPanel.InitQuest(currQuest, currentQuestIndex + 1);
            // Subscribes before Activate so progress raised during activation is still seen.
            currQuest.onProgressed += OnQuestProgressed;
            currQuest.Activate();
        }

        public QuestPartSC GetCurrentQuest()
        {
            return quests[currentQuestIndex];
        }

        /// <summary>
        /// Removes the handler so the quest asset does not keep calling into a destroyed manager.
        /// </summary>
        void OnDestroy()
        {
            if (currQuest != null)
            {
                currQuest.onProgressed -= OnQuestProgressed;
            }
        }
    }
}
