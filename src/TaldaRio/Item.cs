namespace TaldaRio
{
	/// <summary>
	/// An item given with a tournament prize (TournamentPrize.Item).
	/// </summary>
	public class Item : SFSObjectWrapper<Item>
	{
		public Item(object obj) : base(obj)
		{
		}
	}
}
