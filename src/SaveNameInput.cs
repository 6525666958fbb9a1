/*
 * Stores a name in the agent data, falling back to a random "Player#" name when the input is
 * empty.
 */
using UnityEngine;

public class SaveNameInput : MonoBehaviour
{
    public void SaveName(string name)
    {
        var data = SaveManager.MyAgentData;
        // The integer Random.Range excludes 9999, so suffixes run from 1000 to 9998.
        data.name = string.IsNullOrEmpty(name) ? "Player#" + Random.Range(1000, 9999) : name;
        SaveManager.MyAgentData = data;
    }
}
