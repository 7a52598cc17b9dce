/*
 * Drives the user settings sync end to end against a local game server that stores preferences at
 * /api/user/prefs, while the device copy is kept in PlayerPrefs. Each copy carries a nounce under
 * the metadata key. The tests check which copy wins at login, that saves after travel or resume
 * raise the nounce, and that logout stops saving. Progress is followed through the Settings log
 * category: Until waits for a given number of CompleteSync or SaveOnly lines. The constructor
 * clears the settings manager and audio group singletons so each test starts from defaults.
 */
using System.Collections;
using System.Reflection;
using TaldaRio;
using TaldaRio.Events;
using TaldaRio.Extensions;
using TaldaRio.Settings;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class SettingsTests : EngineTest, IDisposable
    {
        private const string META = "UserSettingsMetaData";
        private readonly GameServer.Server server = GameServer.Server.Start(GameServer.Server.FreePort());
        private readonly HttpClient http = new HttpClient();
        private readonly string url;

        public SettingsTests()
        {
            // A fresh start: no manager and no audio group left by earlier tests.
            typeof(Singleton<DefaultUserSettingsManager, SingletonNoFeatures>).GetField("instance", statics).SetValue(null, null);
            typeof(SettingsGroup<AudioUserSettings, AudioUserSettingsChangedEvent>).GetField("instance", statics).SetValue(null, null);
            ProjectSettings.GetInstance().GameSettings.GameHost = "http://127.0.0.1:" + server.Port;
            url = ProjectSettings.GetGameHost() + "/api/user/prefs";
            PSLog.EnableLogCat(CommonLogCategories.Settings);
            // Travel to Lobby needs a registered scene, and an empty one is enough.
            StandIn.RegisterScene("Lobby", () => { });
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// Builds a preferences document with the given nounce under the metadata key and the given
        /// JSON text as the audio section.
        /// </summary>
        private static string Prefs(int nounce, string audio)
        {
            return "{\"" + META + "\":{\"nounce\":" + nounce + "},\"audio\":" + audio + "}";
        }

        private void OnServer(string prefs)
        {
            http.PostAsync(url, new StringContent(prefs)).Result.EnsureSuccessStatusCode();
        }

        private Hashtable OnServer()
        {
            return http.GetStringAsync(url).Result.FromJSONString();
        }

        private static Hashtable OnDevice()
        {
            return PlayerPrefs.GetString(UserSettingsDefinition.USER_SETTINGS_SECTION, "{}").FromJSONString();
        }

        /// <summary>
        /// Returns -1 when the metadata or nounce is missing, a value no assertion expects.
        /// </summary>
        private static int Nounce(Hashtable prefs)
        {
            return prefs.GetHash(META).Get("nounce", -1);
        }

        /// <summary>
        /// Waits for at least count log lines containing the text, then requires exactly count, so
        /// an extra sync or save also fails the test.
        /// </summary>
        private void Until(string line, int count = 1)
        {
            Pump(() => Log.Count(l => l.Contains(line)) >= count, 200, 5);
            Assert.Equal(count, Log.Count(l => l.Contains(line)));
        }

        private void LogIn()
        {
            MakeController();
            GlobalEventManager.Raise(new AppLoginEvent());
            // Waits for the login sync to end whether it succeeded or failed; callers check which.
            Until("CompleteSync finished");
        }

        [Fact]
        public void AudioTogglesDefaultChangeAndSurviveDeviceSave()
        {
            Assert.True(AudioUserSettings.IsMusicEnabled && AudioUserSettings.IsSfxEnabled);
            UserSettingsDefinition definition = new UserSettingsDefinition();
            // Building the definition leaves both toggles at their defaults.
            Assert.True(AudioUserSettings.IsMusicEnabled && AudioUserSettings.IsSfxEnabled);
            List<AudioUserSettingsChangedEvent> seen = new List<AudioUserSettingsChangedEvent>();
            GlobalEventManager.AddListener<AudioUserSettingsChangedEvent>(seen.Add);

            AudioUserSettings.IsMusicEnabled = false;
            Assert.False(AudioUserSettings.IsMusicEnabled);
            Assert.True(definition.IsDirty);
            Assert.Equal("IsMusicEnabled", Assert.Single(seen).Name);

            // Saving to the device and building a new definition reloads the change from
            // PlayerPrefs, while the untouched sfx toggle keeps its default.
            definition.SaveDeviceSettings();
            new UserSettingsDefinition();
            Assert.False(AudioUserSettings.IsMusicEnabled);
            Assert.True(AudioUserSettings.IsSfxEnabled);
        }

        [Theory]
        [InlineData(2, 2, true, 2, 2, false)] // equal: nothing changes
        [InlineData(5, 2, false, 5, 5, false)] // server newer: taken and saved on the device
        [InlineData(2, 5, true, 6, 6, true)] // device newer: saved once more and posted
        public void LoginSyncKeepsTheNewerCopy(int remote, int local, bool music, int deviceNounce, int serverNounce, bool serverMusic)
        {
            // The server copy turns music off and the device copy turns fx off, so exactly one
            // toggle ends disabled, which shows the winning copy. In the last row the device copy
            // wins and is saved again, its nounce raised from 5 to 6 on both sides.
            OnServer(Prefs(remote, "{\"music\":false}"));
            PlayerPrefs.SetString(UserSettingsDefinition.USER_SETTINGS_SECTION, Prefs(local, "{\"fx\":false}"));
            LogIn();
            Assert.Contains(Log, l => l.Contains("CompleteSync finished: success"));
            Assert.Equal(music, AudioUserSettings.IsMusicEnabled);
            Assert.Equal(!music, AudioUserSettings.IsSfxEnabled);
            Assert.Equal(deviceNounce, Nounce(OnDevice()));
            Assert.Equal(!music, OnDevice().GetHash("audio").Get("fx", false));
            Hashtable onServer = OnServer();
            Assert.Equal(serverNounce, Nounce(onServer));
            // The default passed to Get is the opposite of the expected value, so a missing music
            // key fails the check.
            Assert.Equal(serverMusic, onServer.GetHash("audio").Get("music", !serverMusic));
        }

        [Fact]
        public void FailedDownloadReportsFalse()
        {
            // No server listens on this fresh port, so the download fails.
            ProjectSettings.GetInstance().GameSettings.GameHost = "http://127.0.0.1:" + GameServer.Server.FreePort();
            LogIn();
            Assert.Contains(Log, l => l.Contains("CompleteSync finished: failed"));
        }

        [Fact]
        public void TravelAndResumePostDirtySettingsRaisingTheNounceEachSave()
        {
            LogIn();
            AudioUserSettings.IsMusicEnabled = false;
            Traveler.TravelTo("Lobby");
            Until("SaveOnly finished: success");
            // The first save after a login with no stored copies writes nounce 1.
            Assert.Equal(1, Nounce(OnDevice()));
            Assert.False(OnServer().GetHash("audio").Get("music", true));

            AudioUserSettings.IsSfxEnabled = false;
            // Pausing does not save, and the device keeps nounce 1; resuming posts the dirty
            // change with nounce 2.
            StandIn.Pause(true);
            Assert.Equal(1, Nounce(OnDevice()));
            StandIn.Pause(false);
            Until("SaveOnly finished: success", 2);
            Assert.Equal(2, Nounce(OnServer()));
            Assert.False(OnServer().GetHash("audio").Get("fx", true));
        }

        [Fact]
        public void TravelSaveRefusedDuringSyncIsRetriedWhenTravelCompletes()
        {
            MakeController();
            GlobalEventManager.Raise(new AppLoginEvent());
            AudioUserSettings.IsMusicEnabled = false;
            // Travel starts while the login sync is still running, and the check after the sync
            // shows nothing reached the device then.
            GlobalEventManager.Raise(new AppLifeCycleTravelStartedEvent("Login", "Lobby"));
            Until("CompleteSync finished: success");
            Assert.False(PlayerPrefs.HasKey(UserSettingsDefinition.USER_SETTINGS_SECTION));
            // Completing the travel retries the save, and the music change reaches the server.
            GlobalEventManager.Raise(new AppLifeCycleTravelCompletedEvent("Login", "Lobby"));
            Until("SaveOnly finished: success");
            Assert.False(OnServer().GetHash("audio").Get("music", true));
        }

        [Fact]
        public void LogoutRestoresDefaultsAndStopsSaves()
        {
            OnServer(Prefs(7, "{\"music\":false}"));
            LogIn();
            Assert.False(AudioUserSettings.IsMusicEnabled);
            GlobalEventManager.Raise(new AppLogoutEvent());
            // Logout restores the default toggles, and a change made afterwards is saved neither
            // on travel nor on resume, so the device keeps nounce 7.
            Assert.True(AudioUserSettings.IsMusicEnabled);
            AudioUserSettings.IsMusicEnabled = false;
            Traveler.TravelTo("Lobby");
            StandIn.Pause(false);
            Assert.Equal(7, Nounce(OnDevice()));

            // The next account's server copy is older than the previous player's, and is taken.
            OnServer(Prefs(5, "{\"fx\":false}"));
            GlobalEventManager.Raise(new AppLoginEvent());
            Until("CompleteSync finished", 2);
            Assert.True(AudioUserSettings.IsMusicEnabled);
            Assert.False(AudioUserSettings.IsSfxEnabled);
            Assert.Equal(5, Nounce(OnDevice()));
            Assert.Equal(5, Nounce(OnServer()));
        }
    }
}
