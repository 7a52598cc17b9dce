/*
 * Wraps a tournament prize entry; scalar fields are read on demand, and UpdateObject wraps the
 * nested item.
 */
using TaldaRio.Extensions;

namespace TaldaRio.Tournaments
{
	public class TournamentPrize : SFSObjectWrapper<TournamentPrize>
	{
		public TournamentPrize(object obj) : base(obj)
		{
		}

		public string De
		{
			get
			{
				return rawObj.GetUtfString("de");
			}
		}

		public int Quantity
		{
			get
			{
				// Defaults to 1 when the key is absent.
				return rawObj.GetInt("quantity", 1);
			}
		}

		public int T
		{
			get
			{
				return rawObj.GetInt("t", 0);
			}
		}

		public int Id
		{
			get
			{
				return rawObj.GetInt("id", 0);
			}
		}

		public int Int
		{
			get
			{
				return rawObj.GetInt("int", 0);
			}
		}

		public string Tr
		{
			get
			{
				return rawObj.GetUtfString("tr");
			}
		}

		public Item Item { get; private set; }

		public override void UpdateObject()
		{
			base.UpdateObject();

			// Passes null to CreateOrNull when the entry has no item object.
			Item = SFSObjectWrapper<Item>.CreateOrNull(rawObj.GetObject("item", null));
		}
	}
}
