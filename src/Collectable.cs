using UnityEngine;

/*
 * This class has 3 important things
 * 
 * 1. Instance ID should never change once it is generated
 *    - persistence on disk is based on it.
 * 
 * 2. A new instanceID is generated when the component is reset.
 * 
 * 3. dont duplicate GOs that carry this script,
 * because the copied ID is shared and duplicates appear in storage.
 */

public class Collectable : Interactable
{
    [SerializeField, HideInInspector] int instID;
    private bool isThisCollected
    {
        get
        {
            // State is kept per device under "IsCollected" plus the ID, so objects sharing an ID
            // share it.
            return PlayerPrefs.GetInt("IsCollected" + instID, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsCollected" + instID, value ? 1 : 0);
        }
    }

    // Quests right now use index count, hard coded.
    const int COLLECT_QUEST_INDEX = 3;
    void Awake()
    {
        //If not the right quest, deactivate!
        if (MissionSystem.MissionManager.currentQuestIndex != COLLECT_QUEST_INDEX)
        {
            gameObject.SetActive(false);
        }

        //If collected earlier, keep it hidden
        if (isThisCollected)
        {
            // A collected item never subscribes, so quest changes cannot bring it back.
            gameObject.SetActive(false);
        }
        else
        {
            GameEvents.onQuestIndexUpdated += OnQuestIndexUpdated;
        }
    }

    void OnQuestIndexUpdated(int newIndex)
    {
        gameObject.SetActive(newIndex == COLLECT_QUEST_INDEX);
    }

    void OnDestroy()
    {
        GameEvents.onQuestIndexUpdated -= OnQuestIndexUpdated;
    }

    public override string GetInteractionName()
    {
        return "Collect";
    }

    public override void OnInteract(Agent agent)
    {
        // The flag is saved before Destroy so the item stays hidden on the next load.
        isThisCollected = true;
        GameEvents.Fire_onCollected(); //quests
        Destroy(gameObject);
    }

    [ContextMenu("Print instance id")]
    void PrintInstanceId()
    {
        Debug.Log("Instance id: " + instID);
    }

    void Reset()
    {
        // Called when the component is added or reset in the editor; IDs run from 11111 to 99998
        // and can collide.
        instID = Random.Range(11111, 99999);
    }
}
