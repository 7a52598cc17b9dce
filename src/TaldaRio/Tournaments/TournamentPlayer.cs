/*
 * Wraps a tournament player entry, reading each field from the underlying object with a default
 * when the key is missing, and groups players for UI lists.
 */
using TaldaRio.Extensions;

namespace TaldaRio.Tournaments
{
	public class TournamentPlayer : SFSObjectWrapper<TournamentPlayer>
	{
		public TournamentPlayer(object obj) : base(obj)
		{
		}

		public long Id
		{
			get
			{
				return rawObj.GetLong("id", 0L);
			}
		}

		public long IdUser
		{
			get
			{
				return rawObj.GetLong("idUser", 0L);
			}
		}

		public int WonGames
		{
			get
			{
				return rawObj.GetInt("wonGames", 0);
			}
		}

		public int LossGames
		{
			get
			{
				return rawObj.GetInt("lossGames", 0);
			}
		}

		public string Nickname
		{
			get
			{
				// Read with GetString and an empty default, so a missing nickname yields an empty
				// string.
				return rawObj.GetString("nickname", string.Empty);
			}
		}

		public int Level
		{
			get
			{
				return rawObj.GetInt("level", 0);
			}
		}

		public bool Winner
		{
			get
			{
				return rawObj.GetBool("winner", false);
			}
		}
	}
	
	public class TournamentPlayerGroup : TaldaRio.UI.UITypes.DataProvider
	{
		public System.Collections.Generic.List<TournamentPlayer> WinnerList;

		public TournamentPlayerGroup(System.Collections.Generic.List<TournamentPlayer> winnerList)
		{
			WinnerList = winnerList;
		}
	}
}
