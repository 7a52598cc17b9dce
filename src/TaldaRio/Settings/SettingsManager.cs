using System;

namespace TaldaRio.Settings
{
    /// <summary>
    /// The singleton that owns a settings definition, made when the manager is first reached.
    /// </summary>
    public class SettingsManager<TManager, TDefinition> : SingletonDefault<TManager>
        where TManager : SettingsManager<TManager, TDefinition>
        where TDefinition : ISettingsDefinition
    {
        protected TDefinition settingsDefinition;

        protected override void Initialize()
        {
            base.Initialize();
            settingsDefinition = Activator.CreateInstance<TDefinition>();
        }

        public bool SyncSettings(SyncSettingsState syncState)
        {
            return settingsDefinition.SyncSettings(syncState);
        }

        public void SetToDefaults()
        {
            settingsDefinition.SetToDefaults();
        }
    }
}
