namespace TaldaRio
{
	/// <summary>
	/// Common log categories.
	/// Use this enum as source to all LogCats definitions.
	/// </summary>
	public enum CommonLogCategories
	{
		// Framework & system.
		Core = 0,
		/// <summary>
		/// Only Core has an explicit value; the rest count up from it. Inserting or reordering a
		/// member therefore shifts the value of every member after it, including across the group
		/// headings.
		/// </summary>
		CoreGameplay,
		GlobalProperties,
		TrackDestroys,
		Scene,
		Campaigns,
		AssetBundles,
		GameController,
		GameClient,
		GameObjectPool,
		Store,
		StoreSKUs,
		StoreReceipt,
		DownloadController,
		Connection,
		Auth,
		AuthSecret,
		AccountKitAuth,
		GooglePlayAuth,
		TalsavikAuth,
		Credentials,
		Facebook,
		FacebookAuth,
		FacebookDeepLink,
		PersistentSingleton,
		Locales,
		LocalesStartup,
		LocaleEditor,

		// UI.
		UI,
		UITrackInput,

		// Networking.
		IO,
		HTTP,
		HTTPVerbose,
		RemoteLog,

		// Audio.
		Shouter,

		// SmartFoxServer.
		SmartFox,
		SmartFoxEventLog,

		// Analytics, ads & testing.
		Tracking,
		Advertising,
		IntegrationTesting,
		Integrations,
		
		// Game.
		Popups,
		PopupsStackable,
		Chat,
		EventManager,
		GloablEventManager,
		Friends,
		AudioManager,
		Traveler,
		Admin,
		WebView,
		WebViewVerbose,

		// Settings.
		Settings,
		UserSettings
	}
}
