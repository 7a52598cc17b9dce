/*
 * Checks the player box widgets against a real GameScene: the timer box's countdown label, the
 * base box's move to a named anchor object and its ToString text, the big box's locale-formatted
 * labels with avatar placement and download, and the small box's avatar sorting, team icon,
 * points, pot and clearing. Each test builds the widget hierarchy itself through Box, adding child
 * text meshes whose names the widgets find with GetChildLabel. Tests that download avatars call
 * StartServer first, which points GameHost at a local game server. Dispose stops that server and
 * puts the locale back to the default, so later tests see the usual number formatting.
 */
using TaldaRio;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class PlayerBoxTests : EngineTest, IDisposable
    {
        private readonly GameScene scene;
        /// <summary>
        /// Null until StartServer runs; Dispose stops it only when a test started one.
        /// </summary>
        private GameServer.Server server;

        public PlayerBoxTests()
        {
            scene = Make<GameScene>("Game");
            MakeController();
        }

        public void Dispose()
        {
            Locales.Instance.LocaleCode = Locales.DEFAULT_LOCALE;
            server?.Stop();
        }

        private void StartServer()
        {
            server = GameServer.Server.Start(GameServer.Server.FreePort());
            ProjectSettings.GetInstance().GameSettings.GameHost = "http://127.0.0.1:" + server.Port;
        }

        /// <summary>
        /// Pumps until the renderer has a sprite or 200 pumps pass, then reports whether one
        /// arrived; Unity's Object-to-bool conversion turns a missing sprite into false.
        /// </summary>
        private static bool Loaded(Component c)
        {
            Pump(() => c.GetComponent<SpriteRenderer>()?.sprite, 200);
            return c.GetComponent<SpriteRenderer>().sprite;
        }

        /// <summary>
        /// The box gets one child text mesh per label, so only the labels a test names exist on it.
        /// </summary>
        private static T Box<T>(params string[] labels) where T : WidgetPlayerBox
        {
            T box = Make<T>("Box");
            foreach (string label in labels) Make<tk2dTextMesh>(label, box.transform);
            return box;
        }

        /// <summary>
        /// The nickname is registered for 4, the number the tests pass to UserVariables, and that
        /// match is how the big box finds a name; with 9 it finds none and shows an empty label.
        /// rounds decides what ClearGameState writes into the points label.
        /// </summary>
        private static GameClient Client(bool rounds)
        {
            GameClient client = Make<GameClient>("GameClient");
            client.SetNickname(4, "Ana");
            client.SetRoundsGame(rounds);
            return client;
        }

        [Fact]
        public void TimerLabelCountsDownWholeSecondsUntilStopped()
        {
            WidgetTimerPlayerBox box = Box<WidgetTimerPlayerBox>("LabelTimer");
            tk2dTextMesh timer = box.GetChildLabel("LabelTimer");
            // Variables set before Init do not survive it: the assertion below expects player id
            // 0.
            box.UpdateUserVariables(new UserVariables(4), false);
            box.Init(scene);
            Assert.Equal(0, box.UserVars.PlayerId);
            Assert.False(timer.gameObject.activeSelf);

            // 65400 is shown as 65 and, one simulated second later, as 64; after StopCountdown
            // further frames leave 64 in place and the label stays visible.
            scene.turnTimeProgressLeft = 65400;
            box.StartCountdown();
            Assert.Equal("65", timer.text);
            StandIn.Frame(1f);
            Assert.Equal("64", timer.text);
            box.StopCountdown();
            StandIn.Frame(1f);
            Assert.Equal("64", timer.text);
            Assert.True(timer.gameObject.activeSelf);

            // With no scene and a countdown started with false, the label holds -1 and is hidden.
            box.Init(null);
            box.StartCountdown(false);
            Assert.Equal("-1", timer.text);
            Assert.False(timer.gameObject.activeSelf);
        }

        [Fact]
        public void BoxMovesToItsAnchorAndDescribesItself()
        {
            // The box looks up an object named after its table position; only position 2 has one
            // here, so position 3 leaves the box where it was.
            new GameObject("PlayerBox2Vp").transform.position = new Vector3(3, 4, 0);
            WidgetPlayerBox box = Box<WidgetPlayerBox>();
            box.Init(scene);
            box.TablePosition = 2;
            box.SetBoxTablePosition();
            Assert.Equal(new Vector3(3, 4, 0), box.transform.position);
            box.TablePosition = 3;
            box.SetBoxTablePosition();
            Assert.Equal(new Vector3(3, 4, 0), box.transform.position);
            box.PlayerPosition = 1;
            Assert.Equal("PlayerPosition: 1, TablePosition: 3, TimerActive: False, UserVars:\n\t PlayerId: 0, TalsavikId: 0, Level: 0, AchievementsWon: 0, Coins: 0", box.ToString());
        }

        [Fact]
        public void BigBoxShowsPlayerInLocaleAndLoadsAvatar()
        {
            StartServer();
            Client(false);
            Locales.Instance.LocaleCode = "es";
            WidgetBigPlayerBox box = Box<WidgetBigPlayerBox>("LabelName", "LabelLevel", "LabelCoins");
            Avatar avatar = Make<Avatar>("SpriteBox", box.transform);
            tk2dSprite defaultAvatar = Make<tk2dSprite>("DefaultAvatar", box.transform);
            defaultAvatar.scale = new Vector3(2, 1, 1);
            // The avatar image is expected to take this local position from the default avatar.
            defaultAvatar.transform.localPosition = new Vector3(1, 2, 0);
            box.Init(scene);
            // In the es locale the level 1234 and the coins 1234567 are grouped with dots, as
            // 1.234 and 1.234.567.
            box.UpdateUserVariables(new UserVariables(4) { TalsavikId = 2, Level = 1234, Coins = 1234567 }, false);

            Assert.Equal("Ana", box.GetChildLabel("LabelName").text);
            Assert.Equal("1.234", box.GetChildLabel("LabelLevel").text);
            Assert.Equal("1.234.567", box.GetChildLabel("LabelCoins").text);
            Transform image = avatar.transform.GetChild(0);
            Assert.Equal(new Vector3(1, 2, 0), image.localPosition);
            Assert.Equal(new Vector3(1.78f, 0.89f, 1), image.localScale);
            Assert.True(Loaded(image));

            // Another player whose avatar the server does not have: the previous face goes.
            box.UpdateUserVariables(new UserVariables(4) { TalsavikId = 424242 }, false);
            // The condition never holds, so all 20 pumps run, giving the failed download time to
            // clear the sprite.
            Pump(() => false, 20);
            Assert.Null(image.GetComponent<SpriteRenderer>().sprite);
        }

        [Fact]
        public void BigBoxFindsAvatarOutsideItselfAndPlacesItWithoutDefault()
        {
            Client(false);
            // This avatar is not a child of the box, yet the box still finds it by name; with no
            // DefaultAvatar present it gets the position and scale asserted below.
            Avatar avatar = Make<Avatar>("SpriteBox");
            WidgetBigPlayerBox box = Box<WidgetBigPlayerBox>("LabelName", "LabelLevel");
            box.Init(scene);
            box.UpdateUserVariables(new UserVariables(9), false);
            Assert.Equal("", box.GetChildLabel("LabelName").text);
            Transform image = avatar.transform.GetChild(0);
            Assert.Equal(new Vector3(2, 5, 0), image.localPosition);
            Assert.Equal(new Vector3(0.72f, 1, 1), image.localScale);
        }

        [Fact]
        public void SmallBoxShowsAvatarsTeamPointsPotAndClears()
        {
            StartServer();
            WidgetSmallPlayerBox box = Box<WidgetSmallPlayerBox>("LabelNumPoints");
            // The Avatar sits on a sprite in the Table sorting layer, and the image it creates is
            // expected to take that layer.
            Make<tk2dSprite>("Avatar", box.transform).gameObject.AddComponent<Avatar>().GetComponent<Renderer>().sortingLayerName = "Table";
            WidgetUserCircleAvatar circle = Make<WidgetUserCircleAvatar>("WidgetUserCircleAvatar", box.transform);
            GameObject team = Make<tk2dSprite>("TeamIcon", box.transform).gameObject;
            GameObject pot = Make<tk2dSprite>("SpritePot", box.transform).gameObject;
            box.Init(scene);
            Assert.False(team.activeSelf);
            Assert.False(pot.activeSelf);

            // true shows the team icon and 7 becomes the avatar image's sorting order; the circle
            // avatar also loads its picture.
            box.UpdateUserVariables(new UserVariables(4) { TalsavikId = 3 }, true, 7);
            Assert.True(team.activeSelf);
            SpriteRenderer image = box.GetChildAvatar("Avatar").transform.GetChild(0).GetComponent<SpriteRenderer>();
            Assert.Equal("Table", image.sortingLayerName);
            Assert.Equal(7, image.sortingOrder);
            Assert.True(Loaded(image));
            Assert.True(Loaded(circle));

            tk2dTextMesh points = box.GetChildLabel("LabelNumPoints");
            // A second value of 0 shows only the first number; 10 is added as a denominator,
            // giving 3/10.
            box.UpdatePoints(3, 0);
            Assert.Equal("3", points.text);
            box.UpdatePoints(3, 10);
            Assert.Equal("3/10", points.text);
            box.UpdatePot(true);
            Assert.True(pot.activeSelf);
            box.UpdatePot(false);
            Assert.False(pot.activeSelf);

            // With no GameClient the cleared label is empty. Once a rounds-game client exists it
            // reads 0, and switching that client off rounds empties it again.
            box.ClearGameState();
            Assert.Equal("", points.text);
            GameClient client = Client(true);
            box.ClearGameState();
            Assert.Equal("0", points.text);
            client.SetRoundsGame(false);
            box.ClearGameState();
            Assert.Equal("", points.text);
        }
    }
}
