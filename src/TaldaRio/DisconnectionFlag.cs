using System;

namespace TaldaRio
{
	/// <summary>
	/// Disconnection flags.
	/// </summary>
	[Flags]
	public enum DisconnectionFlag : byte
	{
		/// <summary>
		/// No flags - full logout.
		/// </summary>
		None = 0,

		/// <summary>
		/// Indicates the connection is lost and we should go back to login.
		/// </summary>
		GoToLogin = 1,

		/// <summary>
		/// Indicates the connection was lost and the client should clear the authToken.
		/// </summary>
		ClearToken = 2,

		/// <summary>
		/// Partial disconnection - SFS only.
		/// </summary>
		SfsOnly = 4
	}
}
