namespace TaldaRio
{
	/// <summary>
	/// Interface for objects that can generate copies of themselves.
	/// </summary>
	public interface ICopyable<T>
	{
		/// <summary>
		/// Generates an exact copy of this instance.
		/// </summary>
		T GenerateCopy();
	}
}
