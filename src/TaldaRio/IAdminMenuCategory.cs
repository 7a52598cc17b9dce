using UnityEngine;

namespace TaldaRio
{
	/// <summary>
	/// Each OnOpen is followed by OnClose when the menu closes or another category is chosen.
	/// </summary>
	public interface IAdminMenuCategory
	{
		/// <summary>
		/// Called when the admin menu is opened and the category is selected.
		/// </summary>
		void OnOpen();

		/// <summary>
		/// Called when the admin menu is closed or another category is selected.
		/// </summary>
		void OnClose();

		/// <summary>
		/// Call to get the root to check if anything needs updating.
		/// </summary>
		/// <returns>The root.</returns>
		GameObject GetGameObject();
	}
}
