/*
 * Keeps the local agent data as a serialized string in PlayerPrefs and copies each write to
 * PlayFab user data under the AgentData key.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

public class SaveManager : MonoSingleton<SaveManager>
{
    private static AgentData clientData;
    private static bool isDataExist;
    public static AgentData MyAgentData
    {
        get
        {
            // Every get reads PlayerPrefs and deserializes a new object, so changes to it last
            // only if they are assigned back through the setter.
            if (PlayerPrefs.GetString("MyAgentData", "") == "")
            {
                // When nothing is saved, a placeholder agent named UNDEFINED is returned and
                // nothing is written.
                return new AgentData("UNDEFINED", null);
            }
            else
            {
                return AgentData.Deserialize(PlayerPrefs.GetString("MyAgentData"));
            }
        }
        set
        {
            string save = value.Serialize();
            PlayerPrefs.SetString("MyAgentData", save);
            // The local copy is already saved when this request goes out. A PlayFab failure is
            // only logged.
            SetUserData(save);
        }
    }

    private static void SetUserData(string AgentData)
    {
        UpdateUserDataRequest request = new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>()
            {
                {"AgentData", AgentData},
            }
        };
        PlayFabClientAPI.UpdateUserData(request, result =>
        {
            Debug.Log("Successfully updated user data");
        }, error => {
            Debug.Log("Got error setting user data Ancestor to Arthur");
            Debug.Log(error.GenerateErrorReport());
        });
    }

    public static bool IsUserDataExist()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
        { Keys = null },
        (result) => { isDataExist = result.Data != null && result.Data.ContainsKey("AgentData"); },
        (error) => { Debug.Log(error.GenerateErrorReport()); }); //we check the key "AgentData" exist or not
        return isDataExist;

    }
}
