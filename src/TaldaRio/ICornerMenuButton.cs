/*
 * Menu button contract: InitForMenu receives the owning CornerMenu, and OnCornerMenuExpand
 * receives an expand flag.
 */
namespace TaldaRio
{
	public interface ICornerMenuButton
	{
		void InitForMenu(CornerMenu owner);
		void OnCornerMenuExpand(bool expand);
	}
}
