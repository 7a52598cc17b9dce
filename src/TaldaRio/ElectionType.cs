namespace TaldaRio
{
	/// <summary>
	/// Election type.
	/// </summary>
	public enum ElectionType
	{
		/// <summary>
		/// Show all ads, exclusive election.
		/// </summary>
		All = 0,

		/// <summary>
		/// Show any ad, exclusive election.
		/// </summary>
		Random = 1,

		/// <summary>
		/// Show ads in sequence, exclusive election.
		/// </summary>
		Sequence = 2
	}
}
