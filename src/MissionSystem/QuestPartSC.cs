using UnityEngine;

namespace MissionSystem
{
    /// <summary>
    /// Base for one mission; progress is stored on the device under a key built from ID.
    /// </summary>
    public abstract class QuestPartSC : ScriptableObject
    {
        /// <summary>
        /// IDs must be unique per asset, or two missions share one saved progress value.
        /// </summary>
        [field: SerializeField] public int ID { get; private set; }
        [field: SerializeField] public string Description { get; private set; } //Mission description like "open a store"

        /// <summary>
        /// Progress at or above this value completes the mission.
        /// </summary>
        [field: SerializeField] public float maxQuestProgress { get; private set; } = 1;

        public float questProgress
        {
            get => PlayerPrefs.GetFloat("QuestProgress" + ID, 0);
            set
            {
                // Every write is saved and then broadcast to the listening manager.
                PlayerPrefs.SetFloat("QuestProgress" + ID, value);
                onProgressed?.Invoke(value);
            }
        }

        public System.Action<float> onProgressed;

        void Reset()
        {
            // Unity calls Reset when the asset is created or reset in the editor, giving a random
            // seven-digit ID.
            ID = Random.Range(1000000, 9999999); //you need to create new ID's for every new Quest you add. so you can use this default value as ID
        }

        public abstract void Activate();
        public abstract void Deactivate();
    }

}
