/*
 * Event types for login, logout, pause and scene travel, raised through GlobalEventManager, which
 * delivers each event only to listeners of its exact runtime type. The three travel stages share
 * AppLifeCycleTravelEvent's previous and new scene names, so a listener must register for each
 * stage separately; registering for the abstract base receives none of them.
 */
namespace TaldaRio.Events
{
    public class AppLoginEvent : BaseEvent { }

    public class AppLogoutEvent : BaseEvent { }

    public class AppLifeCyclePauseEvent : BaseEvent
    {
        public bool PauseState { get; private set; }

        public AppLifeCyclePauseEvent(bool pauseState)
        {
            PauseState = pauseState;
        }
    }

    /// <summary>
    /// Base of the travel events: the scene left and the scene travelled to.
    /// </summary>
    public abstract class AppLifeCycleTravelEvent : BaseEvent
    {
        /// <summary>
        /// Both scene names are kept exactly as passed, including null.
        /// </summary>
        public string PrevScene { get; private set; }
        public string NewScene { get; private set; }

        protected AppLifeCycleTravelEvent(string prevScene, string newScene)
        {
            PrevScene = prevScene;
            NewScene = newScene;
        }
    }

    public class AppLifeCycleTravelStartedEvent : AppLifeCycleTravelEvent
    {
        public AppLifeCycleTravelStartedEvent(string prevScene, string newScene) : base(prevScene, newScene) { }
    }

    public class AppLifeCycleTravelNewSceneLoadedEvent : AppLifeCycleTravelEvent
    {
        public AppLifeCycleTravelNewSceneLoadedEvent(string prevScene, string newScene) : base(prevScene, newScene) { }
    }

    public class AppLifeCycleTravelCompletedEvent : AppLifeCycleTravelEvent
    {
        public AppLifeCycleTravelCompletedEvent(string prevScene, string newScene) : base(prevScene, newScene) { }
    }
}
