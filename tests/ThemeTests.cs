/*
 * Tests how the theme manager picks its theme and background music from the globals, the admin
 * override and a music file under the base directory. It also tests how theme changes and travel
 * redraw remote sprites and move IsReady. Register adds a scene factory that builds a scene of the
 * given type with named RemoteSprite children. Dispose stops the server and removes the music
 * file, the theme globals and the override the tests set.
 */
using TaldaRio;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class ThemeTests : EngineTest, IDisposable
    {
        private readonly GameServer.Server server = GameServer.Server.Start(GameServer.Server.FreePort());
        private static readonly Dictionary<string, string> Globals = ProjectSettings.GetInstance().GameSettings.Globals;
        private static readonly string Music = Path.Combine(AppContext.BaseDirectory, "Resources/Common/Audio/background-christmas.ogg");
        private static ThemeManager Theme => ThemeManager.Instance;

        public ThemeTests()
        {
            ProjectSettings.GetInstance().GameSettings.GameHost = "http://127.0.0.1:" + server.Port;
            MakeController();
        }

        public void Dispose()
        {
            server.Stop(); File.Delete(Music);
            Globals.Remove("game.thememusic"); Globals["game.theme"] = "default"; AdminGameMenu.ThemeOverride = null;
        }

        private static void Register(string name, Scene.SceneType type, params string[] sprites)
        {
            StandIn.RegisterScene(name, () =>
            {
                // Only Game scenes are built as GameScene; the others are plain Scene objects of
                // the given type.
                Scene scene = type == Scene.SceneType.Game ? Make<GameScene>(name) : Make<Scene>(name);
                scene.Type = type;
                foreach (string sprite in sprites) Make<RemoteSprite>(sprite, scene.transform);
            });
        }

        private static Sprite Shown(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>()?.sprite;

        [Fact]
        public void ThemeAndMusicFollowGlobalsAdminOverrideAndResources()
        {
            Assert.Equal("default", Theme.CurrentTheme);
            Globals["game.theme"] = "christmas";
            // The theme is read from the globals again only when InitializeStatic runs.
            ThemeManager.InitializeStatic();
            Assert.Equal("christmas", Theme.CurrentTheme);
            Assert.Equal("Common/Audio/background-christmas", Theme.CurrentBackgroundMusic);
            Scene scene = Make<Scene>("Lobby");
            // Overriding needs the music file on disk and a scene that is not a Game scene: false
            // before the file exists, true after, false once the scene turns into a Game scene.
            Assert.False(ThemeManager.ShouldThemeOverrideBackgroundMusic());
            Directory.CreateDirectory(Path.GetDirectoryName(Music)); File.WriteAllText(Music, "");
            Assert.True(ThemeManager.ShouldThemeOverrideBackgroundMusic());
            scene.Type = Scene.SceneType.Game;
            Assert.False(ThemeManager.ShouldThemeOverrideBackgroundMusic());

            AdminGameMenu.ThemeOverride = "halloween";
            Globals["game.thememusic"] = "Music/theme";
            // The admin override beats the theme passed here, and game.thememusic replaces the
            // theme's own music path.
            Theme.UpdateTheme("christmas");
            Assert.Equal("halloween", Theme.CurrentTheme);
            Assert.Equal("Music/theme", Theme.CurrentBackgroundMusic);
        }

        [Fact]
        public void NewThemeOrTravelRedrawsTheSceneAndOpensTheGateWhenDone()
        {
            Register("Login", Scene.SceneType.Login, "GameBg", "GameLogo");
            Register("Lobby", Scene.SceneType.Lobby, "Background");
            Register("Game", Scene.SceneType.Game, "Background");
            Register("Entry", Scene.SceneType.Entry);

            Traveler.TravelTo("Login");
            // IsReady drops as soon as the scene's sprites start loading and returns once loading
            // has ended.
            Assert.False(Theme.IsReady);
            Pump(() => Theme.IsReady);
            Sprite bg = Shown("GameBg");
            Assert.NotNull(bg); Assert.NotNull(Shown("GameLogo"));

            Theme.UpdateTheme("christmas");
            Assert.False(Theme.IsReady);
            Pump(() => Theme.IsReady);
            Assert.NotSame(bg, Shown("GameBg"));
            // After SetGate(1) the same update leaves IsReady true at once.
            Theme.SetGate(1);
            Theme.UpdateTheme("christmas");
            Assert.True(Theme.IsReady);

            // No SpriteLogo in the lobby: its knock comes at once.
            Traveler.TravelTo("Lobby");
            Assert.False(Theme.IsReady);
            Pump(() => Theme.IsReady);
            Assert.NotNull(Shown("Background"));

            Traveler.TravelTo("Game");
            Pump(() => Theme.IsReady);
            bg = Shown("Background");
            Assert.NotNull(bg);
            // The server has no halloween pictures: a failed download knocks too.
            Theme.UpdateTheme("halloween");
            Assert.False(Theme.IsReady);
            Pump(() => Theme.IsReady);
            // The failed download leaves the previous background sprite in place.
            Assert.Same(bg, Shown("Background"));
            Assert.True(Theme.IsReady);

            Traveler.TravelTo("Entry");
            // A scene with no remote sprites is ready straight away.
            Assert.True(Theme.IsReady);
        }
    }
}
