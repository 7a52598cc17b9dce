/*
 * Loads the shipped settings lazily from a JSON file beside the program into one shared instance,
 * and the static getters each read one field from it. The first getter call reads the file, and
 * later calls reuse the parsed data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace TaldaRio
{
    /// <summary>
    /// The game's shipped settings (ProjectSettings.json beside the program): game name, game
    /// host, platform and version labels, payment platform and the global values.
    /// </summary>
    public class ProjectSettings
    {
        public const string FILE_NAME = "ProjectSettings.json";

        public class GameSettingsData
        {
            public string GameName;
            public string GameHost;
            public string PlatformLabel;
            public string GameVersionLabel;
            public string PaymentPlatform;
            /// <summary>
            /// Starts empty; JSON that lacks a Globals key keeps this empty dictionary.
            /// </summary>
            public Dictionary<string, string> Globals = new Dictionary<string, string>();
        }

        private static ProjectSettings instance;

        public GameSettingsData GameSettings { get; private set; }

        public static ProjectSettings GetInstance()
        {
            if (instance == null)
            {
                // Only the first call reads the file. If the file is missing or unreadable, the
                // exception escapes and instance stays null, so the next call tries again.
                string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, FILE_NAME));
                // GameSettingsData uses public fields, and System.Text.Json skips fields unless
                // IncludeFields is set, so without it every value would stay null.
                JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
                instance = new ProjectSettings { GameSettings = JsonSerializer.Deserialize<GameSettingsData>(json, options) };
            }
            return instance;
        }

        public static string GetGameName()
        {
            return GetInstance().GameSettings.GameName;
        }

        public static string GetGameHost()
        {
            return GetInstance().GameSettings.GameHost;
        }

        public static string GetPlatformLabel()
        {
            return GetInstance().GameSettings.PlatformLabel;
        }

        public static string GetGameVersionLabel()
        {
            return GetInstance().GameSettings.GameVersionLabel;
        }

        public static string GetPaymentPlatform()
        {
            return GetInstance().GameSettings.PaymentPlatform;
        }
    }
}
