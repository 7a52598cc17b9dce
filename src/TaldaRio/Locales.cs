namespace TaldaRio
{
    /// <summary>
    /// The player's language: the locale code that texts, number formats and localized images
    /// follow.
    /// </summary>
    public class Locales : SingletonDefault<Locales>
    {
        public const string DEFAULT_LOCALE = "en";

        public string LocaleCode = DEFAULT_LOCALE;
    }

    public static class LocaleCodes
    {
        /// <summary>
        /// The locales that localized images exist for; any other falls back to the default.
        /// </summary>
        public static readonly string[] ImageLocales = { "en", "es" };

        public static string ValidateLocaleImage(string localeCode)
        {
            return System.Array.IndexOf(ImageLocales, localeCode) >= 0 ? localeCode : Locales.DEFAULT_LOCALE;
        }
    }
}
