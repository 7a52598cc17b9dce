namespace TaldaRio
{
	/// <summary>
	/// Interface for Net messages.
	/// </summary>
	public interface INetMessage
	{
		/// <summary>
		/// Serialize object data into a byte array.
		/// </summary>
		byte[] Serialize();

		/// <summary>
		/// Deserialize the specified object from a byte array.
		/// </summary>
		void Deserialize(byte[] bytes);
	}
}
