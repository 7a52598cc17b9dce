/*
 * xUnit tests that build SmartFoxServer SFSObject payloads by hand and check how Tournament,
 * TournamentGame and their nested prize, round and player types read them. Each test fills in the
 * keys, constructs the type from the raw object, and asserts on its properties. The tests also
 * cover the defaults used when keys are absent, and the rebuilding of lists from the stored raw
 * object when UpdateObject is called.
 */
using Sfs2X.Entities.Data;
using TaldaRio.Tournaments;
using Xunit;

namespace Dominoes.Tests
{
	public class TournamentTests
	{
		/// <summary>
		/// Adds the objects in argument order, so an index in an assertion such as Prizes[1] points
		/// at the matching argument.
		/// </summary>
		static ISFSArray ArrayOf(params ISFSObject[] items)
		{
			ISFSArray a = SFSArray.NewInstance();
			foreach (ISFSObject o in items)
			{
				a.AddSFSObject(o);
			}
			return a;
		}

		[Fact]
		public void ReadsTournamentWithPrizesAndRounds()
		{
			ISFSObject item = SFSObject.NewInstance();
			ISFSObject prize = SFSObject.NewInstance();
			prize.PutUtfString("de", "Gold");
			prize.PutInt("quantity", 3);
			prize.PutInt("id", 5);
			prize.PutSFSObject("item", item);
			ISFSObject round = SFSObject.NewInstance();
			round.PutInt("id", 4);
			round.PutLong("start", 100L);
			round.PutLong("end", 200L);
			round.PutBool("active", true);
			ISFSObject raw = SFSObject.NewInstance();
			raw.PutInt("id", 12);
			raw.PutUtfString("title", "Cup");
			raw.PutInt("maxPlayers", 16);
			// This value is above the int range, so the assertion on Coins shows the "coinsl" key
			// is read as a full long.
			raw.PutLong("coinsl", 5000000000L);
			raw.PutInt("countPlayers", 8);
			raw.PutBool("active", true);
			raw.PutUtfString("description", "Weekly");
			raw.PutUtfString("url", "http://t/12");
			// The second prize is empty, and it is expected to default to Quantity 1 with a null
			// Item, unlike the first.
			raw.PutSFSArray("prize", ArrayOf(prize, SFSObject.NewInstance()));
			raw.PutSFSArray("rounds", ArrayOf(round));

			Tournament t = new Tournament(raw);

			Assert.Equal(12, t.Id);
			Assert.Equal("Cup", t.Title);
			Assert.Equal(16, t.MaxPlayer);
			Assert.Equal(5000000000L, t.Coins);
			Assert.Equal(8, t.CountPlayers);
			Assert.True(t.Active);
			Assert.Equal("Weekly", t.Description);
			Assert.Equal("http://t/12", t.Url);
			Assert.Equal(2, t.Prizes.Count);
			Assert.Equal("Gold", t.Prizes[0].De);
			Assert.Equal(3, t.Prizes[0].Quantity);
			Assert.Equal(5, t.Prizes[0].Id);
			Assert.NotNull(t.Prizes[0].Item);
			Assert.Equal(1, t.Prizes[1].Quantity);
			Assert.Null(t.Prizes[1].Item);
			TournamentRound r = Assert.Single(t.Rounds);
			Assert.Equal(4, r.Id);
			Assert.Equal(100L, r.Start);
			Assert.Equal(200L, r.End);
			Assert.True(r.Active);
		}

		[Fact]
		public void ReadsGameWithPlayers()
		{
			ISFSObject player = SFSObject.NewInstance();
			player.PutLong("idUser", 77L);
			player.PutUtfString("nickname", "ana");
			player.PutInt("wonGames", 3);
			player.PutInt("lossGames", 2);
			player.PutInt("level", 10);
			player.PutBool("winner", true);
			ISFSObject raw = SFSObject.NewInstance();
			raw.PutLong("idGame", 99L);
			raw.PutLong("finish", 20L);
			// The empty second player is expected to give an empty-string nickname, id 0 and
			// Winner false.
			raw.PutSFSArray("players", ArrayOf(player, SFSObject.NewInstance()));

			TournamentGame g = new TournamentGame(raw);

			Assert.Equal(99L, g.IdGame);
			Assert.Equal(20L, g.Finish);
			Assert.Equal(2, g.Players.Count);
			TournamentPlayer p = g.Players[0];
			Assert.Equal(77L, p.IdUser);
			Assert.Equal("ana", p.Nickname);
			Assert.Equal(3, p.WonGames);
			Assert.Equal(2, p.LossGames);
			Assert.Equal(10, p.Level);
			Assert.True(p.Winner);
			Assert.Equal("", g.Players[1].Nickname);
			Assert.Equal(0L, g.Players[1].IdUser);
			Assert.False(g.Players[1].Winner);
		}

		[Fact]
		public void MissingFieldsAndArraysGiveDefaults()
		{
			Tournament t = new Tournament(SFSObject.NewInstance());
			TournamentGame g = new TournamentGame(SFSObject.NewInstance());

			Assert.Equal(0, t.Id);
			Assert.Equal(0L, t.Coins);
			Assert.False(t.Active);
			// A missing title stays null, while a missing player nickname becomes "".
			Assert.Null(t.Title);
			Assert.Empty(t.Prizes);
			Assert.Empty(t.Rounds);
			Assert.Equal(0L, g.Id);
			Assert.Empty(g.Players);
			// A null input yields null instead of a prize.
			Assert.Null(TournamentPrize.CreateOrNull(null));
		}

		[Fact]
		public void UpdateObjectRebuildsListsFromRawObject()
		{
			ISFSArray rounds = ArrayOf(SFSObject.NewInstance());
			ISFSObject raw = SFSObject.NewInstance();
			raw.PutSFSArray("rounds", rounds);
			Tournament t = new Tournament(raw);

			// This mutates the same array stored under "rounds" after construction, so the count
			// going from 1 to 2 shows that UpdateObject re-reads the raw object.
			rounds.AddSFSObject(SFSObject.NewInstance());
			t.UpdateObject();

			Assert.Equal(2, t.Rounds.Count);
		}
	}
}
