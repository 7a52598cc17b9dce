/*
 * Keeps per-user settings in step between the device and the game server, using a nounce counter
 * in the metadata to decide which side is newer. On a complete sync the definition downloads the
 * server copy, then either keeps the local copy, adopts the server copy or uploads the local one.
 * The manager ties this to app events: login runs a complete sync and adds travel and pause
 * listeners, those events run save-only syncs, and logout resets to defaults and removes the
 * listeners.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using TaldaRio.Events;
using TaldaRio.Web.Api;
using TaldaRio.Extensions;

namespace TaldaRio.Settings
{
    [Setting]
    public class UserSettingsMetaData : MetaData<UserSettingsMetaData>
    {
        /// <summary>
        /// Counter compared between the device and server copies; it goes up by one each time the
        /// settings are saved.
        /// </summary>
        [HashableField("nounce", 0, "Nounce")]
        private int _nounce;

        public int Nounce
        {
            get
            {
                return _nounce;
            }
            set
            {
                _nounce = value;
            }
        }

        public override void NotifySettingsChanged(ISettingsGroup settings)
        {
        }

        public override void NotifySettingsSaved()
        {
            Nounce += 1;
        }

        /// <summary>
        /// True when the other copy's nounce is at least this one's, and false for a null other.
        /// Example: local 3 and remote 5 gives true, local 5 and remote 3 gives false.
        /// </summary>
        public override bool IsOlderThen(UserSettingsMetaData other)
        {
            return other != null && other.Nounce >= Nounce;
        }

        public override void CopyFrom(UserSettingsMetaData other)
        {
            Nounce = other.Nounce;
        }
    }

    public class UserSettingsDefinition : SettingsDefinition<UserSettingsMetaData>
    {
        public const string USER_SETTINGS_SECTION = "user.config";

        public override string SectionName
        {
            get
            {
                return USER_SETTINGS_SECTION;
            }
        }

        /// <summary>
        /// Adds the tutorial and audio groups, keyed by their types, to the groups the base class
        /// builds; each group is initialized against this definition before it is stored.
        /// </summary>
        protected override Dictionary<Type, ISettingsGroup> InitializeSettings()
        {
            Dictionary<Type, ISettingsGroup> baseDict = base.InitializeSettings();
            Dictionary<Type, ISettingsGroup> dict = new Dictionary<Type, ISettingsGroup>();

            dict.Add(typeof(TutorialUserSettings), new TutorialUserSettings().Initialize(this));
            dict.Add(typeof(AudioUserSettings), new AudioUserSettings().Initialize(this));
                
            return baseDict.Merge(dict);
        }

        /// <summary>
        /// Uploads only when IsDirty is set: the device copy is saved first, then the serialized
        /// settings are posted, and onFinished gets true or false from the response handlers. A
        /// clean definition reports success at once, with no request.
        /// </summary>
        protected virtual void SaveRemoteSettings(Action<bool> onFinished)
        {
            if (IsDirty)
            {
                SaveDeviceSettings();
                UserConfigApiRequests.PostUserPrefs(
                    (string response) =>
                    {
                        PSLog.L(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Remote user settings updated."));
                        onFinished(true);
                    },
                    (string error) =>
                    {
                        PSLog.E(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Failed to upload user prefs: {0}", error));
                        onFinished(false);
                    }, Serialize());
            }
            else
            {
                onFinished(true);
            }
        }

        /// <summary>
        /// CompleteSync downloads the server prefs and picks a direction from the nounces; SaveOnly
        /// just runs the upload, which does nothing when nothing is dirty.
        /// </summary>
        protected override void StartSync(SyncSettingsState syncState, Action<SyncSettingsState, bool> onFinished)
        {
            PSLog.EnableLogCat(CommonLogCategories.UserSettings);
            switch (syncState)
            {
                case SyncSettingsState.CompleteSync:
                    UserConfigApiRequests.GetUserPrefs(
                        (Hashtable userPrefs) =>
                        {
                            // The server may hold the metadata as a nested table or as a JSON
                            // string; a missing entry is read as "{}" before the metadata is
                            // created.
                            UserSettingsMetaData remoteMetadata = Hashable.CreateOrNull<UserSettingsMetaData>((userPrefs.GetHash(metaData.Name) ?? userPrefs.Get<string>(metaData.Name, "{}").FromJSONString()), true);
                            if (metaData.Nounce == remoteMetadata.Nounce)
                            {
                                PSLog.L(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Remote settings in sync, no actions taken."));
                                onFinished(syncState, true);
                            }
                            else if (metaData.IsOlderThen(remoteMetadata))
                            {
                                PSLog.L(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Remote settings newer, updating to local settings."));
                                metaData.CopyFrom(remoteMetadata);
                                foreach (var pair in userSettings)
                                {
                                    // Each group reads its own entry by name, with the same
                                    // table-or-JSON fallback as the metadata.
                                    pair.Value.Deserailize(userPrefs.GetHash(pair.Value.Name) ?? userPrefs.Get<string>(pair.Value.Name, "{}").FromJSONString());
                                }
                                // After the server copy is adopted nothing is left to upload, so
                                // the flag is cleared before the device copy is written.
                                IsDirty = false;
                                SaveDeviceSettings();
                                onFinished(syncState, true);
                            }
                            else
                            {
                                PSLog.L(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Local settings newer, updating to remote settings."));
                                // Setting the flag makes SaveRemoteSettings post, since it skips
                                // the request when clean. Example: local nounce 5 against remote 3
                                // ends up here.
                                IsDirty = true;
                                SaveRemoteSettings((bool success) => onFinished(syncState, success));
                            }
                        },
                        (string error) =>
                        {
                            PSLog.E(CommonLogCategories.UserSettings, true).Invoke(PSLog.Format(CommonLogCategories.UserSettings, "Failed to download user prefs: {0}", error));
                            onFinished(syncState, false);
                        }
                    );
                    break;
                case SyncSettingsState.SaveOnly:
                    SaveRemoteSettings((bool success) => onFinished(syncState, success));
                    break;
            }
        }
    }

    public class UserSettingsManager<TManager, TDefinition> : SettingsManager<TManager, TDefinition>
        where TManager : UserSettingsManager<TManager, TDefinition>
        where TDefinition : UserSettingsDefinition
    {
        /// <summary>
        /// Set when a save-only sync could not start as travel began, so that it is retried once
        /// when travel completes.
        /// </summary>
        bool pendingSave = false;

        protected override void Initialize()
        {
            base.Initialize();
            GlobalEventManager.AddListener<AppLoginEvent>(OnLogin);
            GlobalEventManager.AddListener<AppLogoutEvent>(OnLogout);
        }

        protected virtual void OnLogin(AppLoginEvent e)
        {
            SyncSettings(SyncSettingsState.CompleteSync);
            GlobalEventManager.AddListener<AppLifeCycleTravelStartedEvent>(OnTravelStarted);
            GlobalEventManager.AddListener<AppLifeCycleTravelCompletedEvent>(OnTravelCompleted);
            GlobalEventManager.AddListener<AppLifeCyclePauseEvent>(OnAppPause);

        }

        protected virtual void OnLogout(AppLogoutEvent e)
        {
            // Settings go back to their defaults and the listeners added at login are removed, so
            // no travel or pause saves follow until the next login.
            SetToDefaults();
            GlobalEventManager.RemoveListener<AppLifeCycleTravelStartedEvent>(OnTravelStarted);
            GlobalEventManager.RemoveListener<AppLifeCycleTravelCompletedEvent>(OnTravelCompleted);
            GlobalEventManager.RemoveListener<AppLifeCyclePauseEvent>(OnAppPause);

        }

        protected void OnTravelStarted(AppLifeCycleTravelStartedEvent e)
        {
            if(!settingsDefinition.SyncSettings(SyncSettingsState.SaveOnly))
            {
                pendingSave = true;
            }
        }

        protected void OnTravelCompleted(AppLifeCycleTravelCompletedEvent e)
        {
            if(pendingSave)
            {
                pendingSave = false;
                settingsDefinition.SyncSettings(SyncSettingsState.SaveOnly);
            }
        }

        protected virtual void OnAppPause(AppLifeCyclePauseEvent e)
        {
            // A save-only sync runs only when there are unsaved changes and the event's PauseState
            // is false.
            if (settingsDefinition.IsDirty && !e.PauseState)
            {
                settingsDefinition.SyncSettings(SyncSettingsState.SaveOnly);
            }
        }
    }

    public class DefaultUserSettingsManager : UserSettingsManager<DefaultUserSettingsManager, UserSettingsDefinition>
    {

    }
}

#pragma warning restore 1591
