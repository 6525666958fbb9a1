// Stand-in for PlayFab's client request and result models: the members the game sets and reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class RegisterPlayFabUserRequest
    {
        public string TitleId;
        public string Username;
        public string Email;
        public string Password;
    }

    public class RegisterPlayFabUserResult
    {
    }

    public class AddOrUpdateContactEmailRequest
    {
        public string EmailAddress;
    }

    public class AddOrUpdateContactEmailResult
    {
    }

    public class LoginWithEmailAddressRequest
    {
        public string TitleId;
        public string Email;
        public string Password;
    }

    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
    }

    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public UserTitleInfo TitleInfo;
    }

    public class UserTitleInfo
    {
        /// <summary>
        /// Null until the player sets one.
        /// </summary>
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class GetUserDataRequest
    {
        /// <summary>
        /// Whose data; null for the logged-in player.
        /// </summary>
        public string PlayFabId;
        /// <summary>
        /// The keys to return; null or empty for all.
        /// </summary>
        public List<string> Keys;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        /// <summary>
        /// Merged into the player's data.
        /// </summary>
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetPlayerStatisticsRequest
    {
        /// <summary>
        /// The statistics to return; null or empty for all.
        /// </summary>
        public List<string> StatisticNames;
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }
}
