namespace TaldaRio
{
	/// <summary>
	/// Looks up the assets shipped with the game.
	/// </summary>
	public static class Redirector
	{
		/// <summary>
		/// Whether a Resources asset exists at the path (given without extension).
		/// </summary>
		public static bool Exists(string path)
		{
			return UnityEngine.Resources.Load(path) != null;
		}
	}
}
