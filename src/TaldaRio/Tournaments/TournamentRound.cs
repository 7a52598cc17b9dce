/*
 * Wraps one tournament round, reading its start, end, id and active flag, with 0 or false for
 * missing keys.
 */
using TaldaRio.Extensions;

namespace TaldaRio.Tournaments
{
	public class TournamentRound : SFSObjectWrapper<TournamentRound>
	{
		public TournamentRound(object obj) : base(obj)
		{
		}

		public long Start
		{
			get
			{
				return rawObj.GetLong("start", 0L);
			}
		}

		public bool Active
		{
			get
			{
				return rawObj.GetBool("active", false);
			}
		}

		public long End
		{
			get
			{
				return rawObj.GetLong("end", 0L);
			}
		}

		public int Id
		{
			get
			{
				return rawObj.GetInt("id", 0);
			}
		}
	}
}
