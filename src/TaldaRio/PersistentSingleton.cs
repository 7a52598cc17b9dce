using TaldaRio.Events;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Flag: when no instance is live, Instance makes one on a GameObject named after the type,
    /// reusing an object of that name.
    /// </summary>
    public class ReuseGameObject { }

    /// <summary>
    /// Flag: the instance must be placed in the scene; Instance never spawns one.
    /// </summary>
    public class ShowInHierarchyNoSpawn { }

    /// <summary>
    /// A node that lives once, is kept across scenes, is updated by GameController and follows
    /// scene travel.
    /// </summary>
    public abstract class PersistentSingleton<T, TFlag> : Node where T : PersistentSingleton<T, TFlag>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null && typeof(TFlag) == typeof(ReuseGameObject))
                {
                    GameObject host = GameObject.Find(typeof(T).Name) ?? new GameObject(typeof(T).Name);
                    instance = host.GetComponent<T>() ?? host.AddComponent<T>();
                }
                return instance;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            if (instance == null)
            {
                instance = (T)this;
            }
            else if (instance != this)
            {
                // Placed again by a scene: the live instance stays and this one goes.
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            GameController.RegisterUpdateCallback(this);
            GameController.RegisterUpdateCallback(this, true);
            GlobalEventManager.AddListener<AppLifeCycleTravelStartedEvent>(OnTravelStarted);
            GlobalEventManager.AddListener<AppLifeCycleTravelCompletedEvent>(OnTravelCompleted);
        }

        protected override void OnDie()
        {
            base.OnDie();
            GlobalEventManager.RemoveListener<AppLifeCycleTravelStartedEvent>(OnTravelStarted);
            GlobalEventManager.RemoveListener<AppLifeCycleTravelCompletedEvent>(OnTravelCompleted);
        }

        private void OnTravelStarted(AppLifeCycleTravelStartedEvent e)
        {
            OnTravelToSceneStarted(e.PrevScene, e.NewScene);
        }

        private void OnTravelCompleted(AppLifeCycleTravelCompletedEvent e)
        {
            OnTravelToSceneCompleted(e.PrevScene, e.NewScene);
        }

        protected virtual void OnTravelToSceneStarted(string prevScene, string newScene)
        {
            PSLog.L(CommonLogCategories.PersistentSingleton)(PSLog.Format(CommonLogCategories.PersistentSingleton, "{0}: travel {1} -> {2} started", name, prevScene, newScene));
        }

        protected virtual void OnTravelToSceneCompleted(string prevScene, string newScene)
        {
            PSLog.L(CommonLogCategories.PersistentSingleton)(PSLog.Format(CommonLogCategories.PersistentSingleton, "{0}: travel {1} -> {2} completed", name, prevScene, newScene));
        }
    }
}
