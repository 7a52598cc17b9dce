/*
 * Wraps a tournament record from a SmartFoxServer data object. Scalar fields are read on demand,
 * with defaults for missing keys, and UpdateObject builds the prize and round lists.
 */
using TaldaRio.Extensions;
using Sfs2X.Entities.Data;

namespace TaldaRio.Tournaments
{
	public class Tournament : SFSObjectWrapper<Tournament>
	{
		public Tournament(object obj) : base(obj)
		{
		}

		public int Id
		{
			get
			{
				return rawObj.GetInt("id", 0);
			}
		}

		public string Title
		{
			get
			{
				return rawObj.GetUtfString("title");
			}
		}

		public int MaxPlayer
		{
			get
			{
				return rawObj.GetInt("maxPlayers", 0);
			}
		}

		public long Coins
		{
			get
			{
				// The coin amount is read as a long under the key coinsl.
				return rawObj.GetLong("coinsl", 0L);
			}
		}

		public int CountPlayers
		{
			get
			{
				return rawObj.GetInt("countPlayers", 0);
			}
		}

		public bool Active
		{
			get
			{
				return rawObj.GetBool("active", false);
			}
		}

		public string Description
		{
			get
			{
				return rawObj.GetUtfString("description");
			}
		}

		public System.Collections.Generic.List<TournamentPrize> Prizes { get; private set; }

		public string Url
		{
			get
			{
				return rawObj.GetUtfString("url");
			}
		}

		public System.Collections.Generic.List<TournamentRound> Rounds { get; private set; }

		public override void UpdateObject()
		{
			base.UpdateObject();

			// Missing arrays fall back to an empty SFSArray, so the lists are built from an empty
			// source instead of the read failing.
			Prizes = SFSObjectWrapper<TournamentPrize>.CreateFromArray(rawObj.GetArray("prize", new SFSArray()));
			Rounds = SFSObjectWrapper<TournamentRound>.CreateFromArray(rawObj.GetArray("rounds", new SFSArray()));
		}
	}
}
