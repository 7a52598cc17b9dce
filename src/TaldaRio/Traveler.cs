/*
 * Raises the started, new-scene-loaded and completed travel events around a Unity scene load. Each
 * event carries the previous active scene's name and the target name.
 */
using TaldaRio.Events;
using UnityEngine.SceneManagement;

namespace TaldaRio
{
    /// <summary>
    /// Moves the game from one scene to another and tells everyone through the travel events.
    /// </summary>
    public static class Traveler
    {
        public static bool IsTraveling { get; private set; }

        public static void TravelTo(string sceneName)
        {
            string prevScene = SceneManager.GetActiveScene().name;
            IsTraveling = true;
            try
            {
                GlobalEventManager.Raise(new AppLifeCycleTravelStartedEvent(prevScene, sceneName));
                SceneManager.LoadScene(sceneName);
                GlobalEventManager.Raise(new AppLifeCycleTravelNewSceneLoadedEvent(prevScene, sceneName));
                GlobalEventManager.Raise(new AppLifeCycleTravelCompletedEvent(prevScene, sceneName));
            }
            finally
            {
                // Runs even when a listener or the load throws, so IsTraveling is never left true
                // after the call.
                IsTraveling = false;
            }
        }
    }
}
