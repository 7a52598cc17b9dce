namespace TaldaRio
{
	/// <summary>
	/// Common shouter keys.
	/// Use this enum as source to anywhere a shout constant is needed.
	/// </summary>
	public enum CommonShouterKeys
	{
		// Background music.
		BackgroundMusic,
		/// <summary>
		/// Values are implicit, so inserting a key shifts the value of every later key.
		/// </summary>
		BackgroundMusicGame,
		BackgroundMusicEntry,

		// Voices.
		Welcome,
		WelcomeGame,

		// Sound FX.
		ButtonClick,
		QuizSuccess,
		QuizFailure
	}
}
