namespace TaldaRio.UI.UITypes
{
	/// <summary>
	/// Base of the data objects that UI lists show (TournamentGamePair, TournamentPlayerGroup).
	/// </summary>
	public class DataProvider
	{
	}
}
