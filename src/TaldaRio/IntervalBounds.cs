namespace TaldaRio
{
	/// <summary>
	/// Interval bounds.
	/// </summary>
	public enum IntervalBounds
	{
		/// <summary>
		/// Open interval.
		/// </summary>
		Open,

		/// <summary>
		/// Closed interval.
		/// </summary>
		Closed
	}
}
