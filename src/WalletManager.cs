/*
 * Keeps the wallet ID in PlayerPrefs under WalletId and in step with PlayFab user data:
 * SetWalletId writes locally, then uploads; UpdateWalletId downloads the server value and
 * overwrites the local copy. Both only log their outcome.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class WalletManager : MonoBehaviour
{
    public static string WalletID
    {
        // An empty string means no wallet ID is stored, since it is the default when the key is
        // missing.
        get { return PlayerPrefs.GetString("WalletId", ""); }
        private set { PlayerPrefs.SetString("WalletId", value); }
    }

    public static void SetWalletId(string walletId)
    {
        WalletID = walletId;

        UpdateUserDataRequest request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                { "WalletId", walletId},
            }
        };

        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
        {
            Debug.Log("Successfully updated user data");
        },
        (PlayFabError error) =>
        {
            Debug.Log("Got error setting user data Ancestor to Arthur");
            Debug.Log(error.GenerateErrorReport());
        });
    }

    public static void UpdateWalletId()
    {
        GetUserDataRequest request = new GetUserDataRequest
        {
            Keys = new List<string>
            {
                "WalletId"
            }
        };

        PlayFabClientAPI.GetUserData(request, (result) =>
        {
            // If the server has no WalletId entry, the local value is left as it is.
            if(result.Data != null &&result.Data.ContainsKey("WalletId"))
            {
                WalletID = result.Data["WalletId"].Value;
            }
        },
        (error) =>
        {
            Debug.Log(error.GenerateErrorReport());
        });
    }
}
