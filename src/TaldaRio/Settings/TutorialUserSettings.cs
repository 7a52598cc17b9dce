namespace TaldaRio.Settings
{
    /// <summary>
    /// The user's tutorial settings, stored under "tutorial".
    /// </summary>
    [Name("tutorial")]
    [Setting]
    public class TutorialUserSettings : SettingsGroup<TutorialUserSettings, BaseSettingsChangedEvent<TutorialUserSettings>>
    {
    }
}
