/*
 * Shows the active quest's description, its position in the quest list and its progress on a
 * slider and a label. InitQuest stores the quest and must run before UpdateProgress, which reads
 * its maximum.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MissionSystem
{
    public class QuestPanelUI : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI missionText;
        [SerializeField]
        Slider progressSlider;
        [SerializeField]
        TextMeshProUGUI progressText;
        [SerializeField]
        TextMeshProUGUI questCountText;

        QuestPartSC myQuest;
        public void InitQuest(QuestPartSC quest, int questLevel)
        {
            this.myQuest = quest;
            missionText.text = quest.Description;
            questCountText.text = questLevel + "/" + MissionManager.MAX_QUEST;

            // Maximum is set before the value so the slider does not clamp the saved progress to
            // the previous maximum.
            progressSlider.maxValue = quest.maxQuestProgress;
            UpdateProgress(quest.questProgress);
        }

        public void UpdateProgress(float newProgressValue)
        {
            progressSlider.value = newProgressValue;
            // Both numbers are rounded: progress 2.6 of 5 shows 3/5.
            progressText.text = Mathf.RoundToInt(newProgressValue) + "/" + Mathf.RoundToInt(myQuest.maxQuestProgress);
        }
    }
}
