namespace TaldaRio
{
	/// <summary>
	/// The game's admin settings that replace what the game would pick.
	/// </summary>
	public static class AdminGameMenu
	{
		/// <summary>
		/// The theme chosen in the admin menu; null or empty when none is.
		/// </summary>
		public static string ThemeOverride;

		public static string GetThemeOverride(string theme)
		{
			return string.IsNullOrEmpty(ThemeOverride) ? theme : ThemeOverride;
		}
	}
}
