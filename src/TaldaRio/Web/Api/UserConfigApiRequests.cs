using System;
using System.Collections;
using TaldaRio.Extensions;

namespace TaldaRio.Web.Api
{
    /// <summary>
    /// The user's preferences on the game server: GET and POST {host}/api/user/prefs.
    /// </summary>
    public static class UserConfigApiRequests
    {
        private static string PrefsUrl
        {
            get { return ProjectSettings.GetGameHost() + "/api/user/prefs"; }
        }

        /// <summary>
        /// onSuccess gets the stored prefs; onError an HTTP error or an answer that is not a JSON object.
        /// </summary>
        public static void GetUserPrefs(Action<Hashtable> onSuccess, Action<string> onError)
        {
            HTTPClient.Instance.Get(PrefsUrl, response =>
            {
                Hashtable prefs = response.HasError ? null : response.Data.FromJSONString();
                if (prefs != null)
                    onSuccess(prefs);
                else
                    onError(response.HasError ? response.DisplayError : "not a JSON object: " + response.Data);
            });
        }

        public static void PostUserPrefs(Action<string> onSuccess, Action<string> onError, Hashtable prefs)
        {
            HTTPClient.Instance.Post(PrefsUrl, prefs.ToJSONString(), response =>
            {
                if (response.HasError)
                    onError(response.DisplayError);
                else
                    onSuccess(response.Data);
            });
        }
    }
}
