using System;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Interface for advertisement providers.
    /// </summary>
    public interface IAdProvider
    {
        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        /// <value>
        /// The name of the provider.
        /// </value>
        string ProviderName { get; }

        /// <summary>
        /// Occurs when this ad provider is ready.
        /// </summary>
        event OnAdProviderReadyDelegate OnProviderReady;

	    // CoreModule calls this before anything else to setup the provider in a coroutine.
	    // This will fail for inexistent providers, in which case they will be disabled.
	    void Start();

		// CoreModule calls this when the player has logged in.
		void OnLoginCompleted(bool firstLogin);

        /// <summary>
        /// Calls the underlying provider to show an ad.
        /// </summary>
        /// <param name="zone">The name of the ad zone.</param>
        /// <param name="reward">If true, the provider will attach a reward to the ad, if applicable; otherwise, no reward.</param>
        /// <param name="shouldShowAd">A function that confirms that the ad should be shown based on state prechecks.</param>
        /// <param name="callback">A callback action to be executed once the ad has finished.</param>        
        void ShowAd(string zone, bool reward, Func<bool> shouldShowAd, Action<bool> callback);

        /// <summary>
        /// Determines whether an ad is currently being shown by this provider.
        /// </summary>
        /// <returns>True if an ad is being shown; otherwise, false.</returns>
        bool IsShowingAd();

        /// <summary>
        /// Notifies the provider that the ad has finished its execution.
        /// </summary>
        /// <param name="success">If true, the ad is completely finished and did not error out; otherwise, false.</param>
        void NotifyAdFinished(bool success);
    }
}
