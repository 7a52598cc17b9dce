/*
 * Tracks the active visual theme and its background music, and applies themed remote background
 * and logo sprites to the current scene. Readiness is exposed through a MultiGate. Initialize
 * reads the theme from the global settings and subscribes to scene travel: travel start closes the
 * gate, and a loaded scene triggers RefreshTheme. RefreshTheme lets the scene handle the theme
 * itself. Otherwise it picks a per-scene-type update that resets the gate to the number of sprite
 * loads it starts, and each load knocks once.
 */
using System;
using TaldaRio.Events;
using TaldaRio.Extensions;
using TaldaRio.Jobs;
using UnityEngine;

namespace TaldaRio
{
	public class ThemeManager : SingletonDefault<ThemeManager>
	{
		public enum PredefinedThemes
		{
			defaultTheme,
			christmas,
			halloween,
			sanvalentin
		}

		public const string DEFAULT_THEME = "default";

		private const string REMOTE_BG_URL = "graphicsResources/mobile/{0}/themes/{1}/{2}/bg";
		private const string REMOTE_LOGO_URL = "graphicsResources/mobile/{0}/themes/{1}/{2}/logo/{3}";

		/// <summary>
		/// defaultTheme maps to "default" and every other member to its own name, so halloween
		/// gives "halloween".
		/// </summary>
		public static string GetThemeName(PredefinedThemes theme)
		{
			if (theme == PredefinedThemes.defaultTheme)
			{
				return DEFAULT_THEME;
			}

			return theme.ToString();
		}

		/// <summary>
		/// Can be replaced by SetGate and by the scene through HandleTheme's ref argument, so a
		/// reference held elsewhere may no longer be the live gate.
		/// </summary>
		private MultiGate gate;

		public string CurrentTheme
		{
			get;
			private set;
		}

		public string CurrentBackgroundMusic
		{
			get;
			private set;
		}

		public bool IsReady
		{
			get { return gate.IsOpen; }
		}

		public bool IsDefaultTheme
		{
			get { return CurrentTheme.EqualsIgnoreCase(DEFAULT_THEME); }
		}

		public void SetGate(int knocks)
		{
			this.gate = new MultiGate(knocks);
		}

		public void OpenGate()
		{
			this.gate.Open();
		}

		public void KnockGate()
		{
			this.gate.Knock();
		}

		public void UpdateTheme(string theme)
		{
			// The change test uses the requested theme before the admin override is applied, so an
			// override by itself does not trigger a refresh.
			bool refreshTheme = !CurrentTheme.EqualsIgnoreCase(theme);

			CurrentTheme = AdminGameMenu.GetThemeOverride(theme);
			// Falls back to a path built from the theme when the global setting is absent; theme
			// christmas gives Common/Audio/background-christmas.
			CurrentBackgroundMusic = GameController.GetGlobalString("game.thememusic", "Common/Audio/background-" + CurrentTheme);
			if (refreshTheme)
			{
				RefreshTheme();
			}
			else
			{
				gate.Open();
			}
		}

		public static bool ShouldThemeOverride()
		{
			if (GameController.Instance)
			{
				ThemeManager instance = Instance;
				Scene currentScene = GameController.Instance.CurrentScene;
				// True only outside gameplay scenes, and only once a theme name is set.
				return (!string.IsNullOrEmpty(instance.CurrentTheme) && currentScene != null && !currentScene.IsGame);
			}

			return false;
		}

		public static bool ShouldThemeOverrideBackgroundMusic()
		{
			return ShouldThemeOverride() && Redirector.Exists(Instance.CurrentBackgroundMusic);
		}

		protected override void Initialize()
		{
			base.Initialize();
			// The gate must exist before UpdateTheme below, because UpdateTheme can open it.
			this.gate = new MultiGate(1);
			GlobalEventManager.AddListener<AppLifeCycleTravelStartedEvent>(OnTravelToSceneStarted);
			GlobalEventManager.AddListener<AppLifeCycleTravelNewSceneLoadedEvent>(OnTravelToSceneCompleted);

			CurrentTheme = GameController.GetGlobalString("game.theme", DEFAULT_THEME);
			// CurrentTheme was just set to this same value, so UpdateTheme sees no change and
			// opens the gate without a refresh.
			UpdateTheme(CurrentTheme);
		}

		private void OnTravelToSceneStarted(AppLifeCycleTravelStartedEvent e)
		{
			gate.Close();
		}

		private void OnTravelToSceneCompleted(AppLifeCycleTravelNewSceneLoadedEvent e)
		{
			RefreshTheme();
		}

		private void RefreshTheme()
		{
			Scene currentScene = GameController.Instance.CurrentScene;
			// With no scene, or a scene that opts out of theming, there is nothing to wait for, so
			// the gate opens at once.
			if (currentScene == null || !currentScene.ShouldOverrideTheme)
			{
				this.gate.Open();
				return;
			}

			// A true result means the scene applied the theme itself and may have swapped the gate
			// through the ref argument.
			if (!currentScene.HandleTheme(ref gate))
			{
				Scene.SceneType type = currentScene.GetSceneType();
				switch(type)
				{
				case Scene.SceneType.Entry:
					this.gate.Open();
					break;
				case Scene.SceneType.Login:
					this.UpdateLoginTheme(currentScene);
					break;
				case Scene.SceneType.Lobby:
					this.UpdateLobbyTheme(currentScene);
					break;
				case Scene.SceneType.Game:
					this.UpdateGameTheme(currentScene);
					break;
				default:
					this.gate.Open();
					DebugUtils.Assert("Missing theme handling for scene {0}", type);
					break;
				}
			}
		}

		public void UpdateLoginTheme(Scene scene)
		{
			// Two knocks, matching the background and logo loads below.
			this.SetGate(2);
			this.ApplyRemoteBackgroundTo(scene.GetChildGameObject("GameBg"), scene.GetSceneName());
			this.ApplyRemoteLogoTo(scene.GetChildGameObject("GameLogo"), scene.GetSceneName());
		}

		public void UpdateLobbyTheme(Scene scene, string sceneName = null)
		{
			this.SetGate(2);
			// A non-empty sceneName replaces the scene's own name in both remote paths.
			this.ApplyRemoteBackgroundTo(scene.GetChildGameObject("Background"), !string.IsNullOrEmpty(sceneName) ? sceneName : scene.GetSceneName());
			this.ApplyRemoteLogoTo(scene.GetChildGameObject("SpriteLogo"), !string.IsNullOrEmpty(sceneName) ? sceneName : scene.GetSceneName());
		}

		public void UpdateGameTheme(Scene scene)
		{
			// Game scenes load only a background, so the gate needs a single knock.
			this.SetGate(1);
			this.ApplyRemoteBackgroundTo(scene.GetChildGameObject("Background"), scene.GetSceneName());
		}

		public void ApplyRemoteBackgroundTo(GameObject go, string sceneName)
		{
			// Knocks whether the download succeeds or not, and also when the object or its
			// RemoteSprite is missing, so a missing target still counts toward the gate.
			RemoteSprite sprite = (go == null) ? null : go.GetComponent<RemoteSprite>();
			if (sprite != null)
			{
				sprite.CacheType = DownloadController.CacheType.Version;
				sprite.SetSprite(GetBackgroundPath(sceneName), delegate(bool success) {
					this.gate.Knock();
				});
			}
			else
			{
				this.gate.Knock();
			}
		}

		public string GetBackgroundPath(string sceneName)
		{
			// Game name g, theme christmas and scene Lobby give
			// graphicsResources/mobile/g/themes/christmas/Lobby/bg.
			return string.Format(REMOTE_BG_URL, ProjectSettings.GetInstance().GameSettings.GameName, CurrentTheme, sceneName);
		}

		public void ApplyRemoteLogoTo(GameObject go, string sceneName)
		{
			RemoteSprite sprite = (go == null) ? null : go.GetComponent<RemoteSprite>();
			if (sprite != null)
			{
				sprite.CacheType = DownloadController.CacheType.Version;
				sprite.SetSprite(GetLogoPath(sceneName), delegate(bool success) {
					this.gate.Knock();
				});
			}
			else
			{
				this.gate.Knock();
			}
		}

		public string GetLogoPath(string sceneName)
		{
			// Adds the validated locale code as the last path segment, so logos can differ per
			// language.
			return string.Format(REMOTE_LOGO_URL, ProjectSettings.GetInstance().GameSettings.GameName, CurrentTheme, sceneName, LocaleCodes.ValidateLocaleImage(Locales.Instance.LocaleCode));
		}
	}
}
