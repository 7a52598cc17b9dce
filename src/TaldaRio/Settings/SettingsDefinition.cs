using System;
using System.Collections;
using System.Collections.Generic;
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio.Settings
{
    public enum SyncSettingsState
    {
        /// <summary>Fetch the server copy and keep the newer of the two.</summary>
        CompleteSync,
        /// <summary>Save changed settings to the device and the server.</summary>
        SaveOnly
    }

    /// <summary>
    /// Stored beside the settings groups; it tells which of two copies is newer.
    /// </summary>
    public abstract class MetaData<T> : Hashable where T : MetaData<T>
    {
        public abstract void NotifySettingsChanged(ISettingsGroup settings);
        public abstract void NotifySettingsSaved();
        public abstract bool IsOlderThen(T other);
        public abstract void CopyFrom(T other);
    }

    /// <summary>
    /// What a settings manager drives.
    /// </summary>
    public interface ISettingsDefinition
    {
        bool IsDirty { get; }
        bool SyncSettings(SyncSettingsState syncState);
        void SetToDefaults();
    }

    /// <summary>
    /// A set of settings groups and their metadata, kept on the device in PlayerPrefs under
    /// SectionName as one JSON object keyed by group name; subclasses sync it with a server.
    /// </summary>
    public abstract class SettingsDefinition<TMeta> : ISettingsDefinition where TMeta : MetaData<TMeta>
    {
        protected TMeta metaData;
        protected Dictionary<Type, ISettingsGroup> userSettings;

        private bool syncing;

        public abstract string SectionName { get; }

        public bool IsDirty { get; protected set; }

        /// <summary>
        /// Makes the groups, then loads them and the metadata from the device copy.
        /// </summary>
        protected SettingsDefinition()
        {
            userSettings = InitializeSettings();
            metaData = Activator.CreateInstance<TMeta>();
            Load(PlayerPrefs.GetString(SectionName, "{}").FromJSONString());
        }

        protected virtual Dictionary<Type, ISettingsGroup> InitializeSettings()
        {
            return new Dictionary<Type, ISettingsGroup>();
        }

        protected abstract void StartSync(SyncSettingsState syncState, Action<SyncSettingsState, bool> onFinished);

        /// <summary>
        /// Starts a sync; while another one runs, does nothing and returns false.
        /// </summary>
        public bool SyncSettings(SyncSettingsState syncState)
        {
            if (syncing)
            {
                return false;
            }
            syncing = true;
            StartSync(syncState, (state, success) =>
            {
                syncing = false;
                PSLog.L(CommonLogCategories.Settings, !success)(PSLog.Format(CommonLogCategories.Settings, "Sync {0} finished: {1}", state, success ? "success" : "failed"));
            });
            return true;
        }

        public void NotifySettingsChanged(ISettingsGroup group)
        {
            IsDirty = true;
            metaData.NotifySettingsChanged(group);
        }

        /// <summary>
        /// Writes the device copy. Saving changed settings first tells the metadata and clears the
        /// dirty flag.
        /// </summary>
        public void SaveDeviceSettings()
        {
            if (IsDirty)
            {
                metaData.NotifySettingsSaved();
                IsDirty = false;
            }
            PlayerPrefs.SetString(SectionName, Serialize().ToJSONString());
            PlayerPrefs.Save();
        }

        public Hashtable Serialize()
        {
            Hashtable settings = new Hashtable();
            settings[metaData.Name] = metaData.Serialize();
            foreach (ISettingsGroup group in userSettings.Values)
            {
                settings[group.Name] = group.Serialize();
            }
            return settings;
        }

        /// <summary>
        /// Puts the groups and the metadata back to their defaults, with nothing left to save.
        /// </summary>
        public void SetToDefaults()
        {
            Load(new Hashtable());
            IsDirty = false;
        }

        /// <summary>
        /// Reads the metadata and the groups from settings; what it lacks takes its default.
        /// </summary>
        private void Load(Hashtable settings)
        {
            metaData.Deserailize(settings.GetHash(metaData.Name));
            foreach (ISettingsGroup group in userSettings.Values)
            {
                group.Deserailize(settings.GetHash(group.Name));
            }
        }
    }
}
