// Stand-in for PlayFab's client API: accounts kept in a local JSON file, answers delivered on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabError
    {
        private readonly string _api;

        internal PlayFabError(string api, string message)
        {
            _api = api;
            ErrorMessage = message;
        }

        public string ErrorMessage { get; }

        public string GenerateErrorReport() => "/Client/" + _api + ": " + ErrorMessage;
    }

    /// <summary>
    /// Each call does its work at once and answers through its success or error callback on a later frame.
    /// The accounts live in the file named by the PLAYFAB_ACCOUNTS_FILE setting.
    /// </summary>
    public static class PlayFabClientAPI
    {
        private class Account
        {
            public string PlayFabId { get; set; }
            public string Email { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string CustomId { get; set; }
            public string DisplayName { get; set; }
            public string ContactEmail { get; set; }
            public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics { get; set; } = new Dictionary<string, int>();
        }

        /// <summary>
        /// A refused request; its message goes to the error callback.
        /// </summary>
        private class Refusal : Exception
        {
            public Refusal(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Delivers the queued answers of earlier frames.
        /// </summary>
        private class Pump : MonoBehaviour
        {
            private void Update()
            {
                var due = _pending.Where(p => p.frame < Time.frameCount).ToList();
                _pending.RemoveAll(p => p.frame < Time.frameCount);
                foreach (var p in due)
                    p.answer();
            }
        }

        private static readonly List<(int frame, Action answer)> _pending = new List<(int frame, Action answer)>();
        private static Pump _pump;
        private static string _playerId;

        static PlayFabClientAPI()
        {
            UnityHost.WorldReset += () =>
            {
                _playerId = null;
                _pending.Clear();
            };
        }

        /// <summary>
        /// TitleId in the request is ignored here; the PlayFab SDK sends it with the request to the
        /// PlayFab service.
        /// </summary>
        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(RegisterPlayFabUser), false, accounts =>
            {
                if (accounts.Any(a => SameEmail(a.Email, request.Email)))
                    throw new Refusal("Email address already exists");
                if (accounts.Any(a => a.Username != null && a.Username == request.Username))
                    throw new Refusal("Username not available");
                var account = NewAccount(accounts);
                account.Email = request.Email;
                account.Username = request.Username;
                account.Password = request.Password;
                _playerId = account.PlayFabId;
                return new RegisterPlayFabUserResult();
            }, resultCallback, errorCallback);
        }

        public static void AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest request, Action<AddOrUpdateContactEmailResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(AddOrUpdateContactEmail), true, accounts =>
            {
                Me(accounts).ContactEmail = request.EmailAddress;
                return new AddOrUpdateContactEmailResult();
            }, resultCallback, errorCallback);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(LoginWithEmailAddress), false, accounts =>
            {
                var account = accounts.FirstOrDefault(a => SameEmail(a.Email, request.Email));
                if (account == null || account.Password != request.Password)
                    throw new Refusal("Invalid email address or password");
                _playerId = account.PlayFabId;
                return new LoginResult();
            }, resultCallback, errorCallback);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(LoginWithCustomID), false, accounts =>
            {
                var account = accounts.FirstOrDefault(a => a.CustomId != null && a.CustomId == request.CustomId);
                if (account == null)
                {
                    if (request.CreateAccount != true)
                        throw new Refusal("User not found");
                    account = NewAccount(accounts);
                    account.CustomId = request.CustomId;
                }
                _playerId = account.PlayFabId;
                return new LoginResult();
            }, resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(GetAccountInfo), true, accounts => new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = Me(accounts).DisplayName } }
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(UpdateUserTitleDisplayName), true, accounts =>
            {
                var me = Me(accounts);
                // This stub only refuses a name that another account holds; PlayFab also requires
                // a display name of 3 to 25 characters.
                if (accounts.Any(a => a != me && a.DisplayName == request.DisplayName))
                    throw new Refusal("Name not available");
                me.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = me.DisplayName };
            }, resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(GetUserData), true, accounts =>
            {
                var id = request.PlayFabId ?? _playerId;
                var account = accounts.FirstOrDefault(a => a.PlayFabId == id) ?? throw new Refusal("User not found");
                var keys = request.Keys != null && request.Keys.Count > 0 ? request.Keys : null;
                return new GetUserDataResult
                {
                    Data = account.Data.Where(d => keys == null || keys.Contains(d.Key))
                        .ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value })
                };
            }, resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(UpdateUserData), true, accounts =>
            {
                var me = Me(accounts);
                foreach (var d in request.Data ?? new Dictionary<string, string>())
                    me.Data[d.Key] = d.Value;
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(nameof(GetPlayerStatistics), true, accounts =>
            {
                var names = request.StatisticNames != null && request.StatisticNames.Count > 0 ? request.StatisticNames : null;
                return new GetPlayerStatisticsResult
                {
                    Statistics = Me(accounts).Statistics.Where(s => names == null || names.Contains(s.Key))
                        .Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList()
                };
            }, resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // This stub always applies the new values; PlayFab refuses this call from a client
            // unless the title allows clients to post player statistics.
            Call(nameof(UpdatePlayerStatistics), true, accounts =>
            {
                var me = Me(accounts);
                foreach (var s in request.Statistics ?? new List<StatisticUpdate>())
                    me.Statistics[s.StatisticName] = s.Value;
                return new UpdatePlayerStatisticsResult();
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// Runs the work on the stored accounts, saves them, and queues the answer for a later frame.
        /// </summary>
        private static void Call<T>(string api, bool needsLogin, Func<List<Account>, T> work, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            Action answer;
            try
            {
                // Without a login, this stub answers through errorCallback on a later frame; the
                // PlayFab Unity SDK instead throws a PlayFabException from the call itself.
                if (needsLogin && _playerId == null)
                    throw new Refusal("Must be logged in to call this method");
                var accounts = Load();
                var result = work(accounts);
                Save(accounts);
                answer = () => resultCallback?.Invoke(result);
            }
            catch (Refusal refusal)
            {
                var error = new PlayFabError(api, refusal.Message);
                answer = () => errorCallback?.Invoke(error);
            }
            _pending.Add((Time.frameCount, answer));
            if (_pump == null)
            {
                var go = new GameObject("PlayFabClientAPI");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _pump = go.AddComponent<Pump>();
            }
        }

        private static string FilePath => UnityHost.Setting("PLAYFAB_ACCOUNTS_FILE", "playfab-accounts.json");

        private static List<Account> Load() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(FilePath)) : new List<Account>();

        private static void Save(List<Account> accounts) => File.WriteAllText(FilePath, JsonSerializer.Serialize(accounts));

        private static Account Me(List<Account> accounts) =>
            accounts.FirstOrDefault(a => a.PlayFabId == _playerId) ?? throw new Refusal("Must be logged in to call this method");

        private static Account NewAccount(List<Account> accounts)
        {
            var account = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
            accounts.Add(account);
            return account;
        }

        private static bool SameEmail(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
