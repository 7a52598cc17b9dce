/*
 * Wraps one tournament game from a SmartFoxServer object; numeric fields are longs defaulting to
 * 0, and UpdateObject rebuilds the player list. A second type bundles two games into one UI data
 * item.
 */
using TaldaRio.Extensions;
using Sfs2X.Entities.Data;

namespace TaldaRio.Tournaments
{
	public class TournamentGame : SFSObjectWrapper<TournamentGame>
	{
		public TournamentGame(object obj) : base(obj)
		{
		}

		public long Id
		{
			get
			{
				return rawObj.GetLong("id", 0L);
			}
		}

		public long Start
		{
			get
			{
				return rawObj.GetLong("start", 0L);
			}
		}

		public long Finish
		{
			get
			{
				return rawObj.GetLong("finish", 0L);
			}
		}

		public long IdGame
		{
			get
			{
				return rawObj.GetLong("idGame", 0L);
			}
		}

		public System.Collections.Generic.List<TournamentPlayer> Players { get; private set; }

		public override void UpdateObject()
		{
			base.UpdateObject();

			Players = SFSObjectWrapper<TournamentPlayer>.CreateFromArray(rawObj.GetArray("players", new SFSArray()));
		}
	}

	/// <summary>
	/// Holds two games side by side as one UI data item; the constructor accepts either game as
	/// null.
	/// </summary>
	public class TournamentGamePair : TaldaRio.UI.UITypes.DataProvider
    {
        public TournamentGame Game1;
        public TournamentGame Game2;

        public TournamentGamePair(TournamentGame game1, TournamentGame game2)
        {
            Game1 = game1;
            Game2 = game2;
        }
    }
}
