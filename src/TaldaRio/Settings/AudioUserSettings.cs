/*
 * Holds the audio group of user settings, saved under the name "audio", with one switch for music
 * and one for sound effects. Each is read and written through a static property on the shared
 * instance, and writes go through SetProperty with the field's property name.
 */
#pragma warning disable 1591

using TaldaRio.Events;

namespace TaldaRio.Settings
{
    public class AudioUserSettingsChangedEvent : BaseSettingsChangedEvent<AudioUserSettings>
    {
        public AudioUserSettingsChangedEvent(string name, AudioUserSettings value) : base(name, value)
        {
        }
    }

    [Name("audio")]
    [Setting]
    public class AudioUserSettings : SettingsGroup<AudioUserSettings, AudioUserSettingsChangedEvent>
    {
        [HashableField("music", true, "IsMusicEnabled")]
        private bool _isMusicEnabled;

        public static bool IsMusicEnabled
        {
            get
            {
                // With no instance yet the getter reports true, so both sounds count as on before
                // the group exists.
                return instance == null || instance._isMusicEnabled;
            }
            set
            {
                instance.SetProperty(instance.GetPropertyName(s => s._isMusicEnabled), ref instance._isMusicEnabled, value);
            }
        }

        [HashableField("fx", true, "IsSfxEnabled")]
        private bool _isSfxEnabled;

        public static bool IsSfxEnabled
        {
            get
            {
                return instance == null || instance._isSfxEnabled;
            }
            set
            {
                instance.SetProperty(instance.GetPropertyName(s => s._isSfxEnabled), ref instance._isSfxEnabled, value);
            }
        }
    }
}

#pragma warning restore 1591
