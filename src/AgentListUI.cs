/*
 * Shows a roster panel while Tab is held: the press opens the panel and rebuilds one row per entry
 * in Agent.Agents, and the release hides the panel again.
 */
using UnityEngine;

public class AgentListUI : MonoBehaviour
{
    [SerializeField] GameObject listElement;
    [SerializeField] GameObject panel;
    [SerializeField] Transform horizontalList;

    Fusion.NetworkRunner runner;
    void Start()
    {
        runner = FindObjectOfType<Fusion.NetworkRunner>();   
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            panel.SetActive(true);
            UpdatePlayerList();
        }
        else if(Input.GetKeyUp(KeyCode.Tab))
        {
            panel.SetActive(false);
        }
    }

    void UpdatePlayerList()
    {
        // Rows from the previous press are removed first, so each opening lists only the current
        // agents.
        foreach(Transform child in horizontalList)
        {
            Destroy(child.gameObject);
        }

        foreach(var item in Agent.Agents)
        {
            var obj = Instantiate(listElement, horizontalList).GetComponent<AgentListElementUI>();
            obj.Init(item.Value.NickName);
        }
    }
}
