using System;

namespace TaldaRio
{
	/// <summary>
	/// Interface for LogRelay category sources.
	/// </summary>
	public interface ILogCatProvider
	{
		/// <summary>
		/// Gets the categories this source defines.
		/// </summary>
		/// <returns>The categories type.</returns>
		Type GetCategories();

		/// <summary>
		/// Determines whether a category is enabled by default.
		/// </summary>
		/// <returns><c>true</c> if default enabled; otherwise, <c>false</c>.</returns>
		/// <param name="category">The category.</param>
		bool IsDefaultEnabled(Enum category);
	}
}
