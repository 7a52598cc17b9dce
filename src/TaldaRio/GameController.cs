using System;
using System.Collections.Generic;
using System.Linq;
using TaldaRio.Events;
using TaldaRio.Settings;
using TaldaRio.UI.Controls;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Drives the registered update handlers from Unity's Update and LateUpdate, holds the current
    /// scene and starts the parts that must listen from the start.
    /// </summary>
    public class GameController : PersistentSingleton<GameController, ShowInHierarchyNoSpawn>
    {
        private static readonly List<IUpdateHandler> priorityHandlers = new List<IUpdateHandler>();
        private static readonly List<IUpdateHandler> updateHandlers = new List<IUpdateHandler>();
        private static readonly List<IUpdateHandler> lateUpdateHandlers = new List<IUpdateHandler>();
        private static Scene currentScene;

        public bool BlockInputForAd;

        public new Scene CurrentScene
        {
            get { return currentScene; }
        }

        internal static Scene CurrentSceneStatic
        {
            get { return currentScene; }
        }

        internal static void SetCurrentScene(Scene scene)
        {
            currentScene = scene;
        }

        /// <summary>
        /// A value of the shipped settings' Globals, or def when it has none.
        /// </summary>
        public static string GetGlobalString(string key, string def)
        {
            string value;
            return ProjectSettings.GetInstance().GameSettings.Globals.TryGetValue(key, out value) ? value : def;
        }

        public static void RegisterUpdateCallback(IUpdateHandler handler, bool late = false)
        {
            AddUnique(late ? lateUpdateHandlers : updateHandlers, handler);
        }

        /// <summary>
        /// Priority handlers are updated before the others, in GetUpdateOrder order.
        /// </summary>
        public static void RegisterUpdateCallbackPriotity(IUpdateHandler handler)
        {
            AddUnique(priorityHandlers, handler);
        }

        private static void AddUnique(List<IUpdateHandler> handlers, IUpdateHandler handler)
        {
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // A second controller placed by a scene is going: the live one started all this.
            if (Instance != this)
            {
                return;
            }
            ThemeManager.InitializeStatic();
            DefaultUserSettingsManager.GetInstance();
            StoreController.Instance.Initialize();
        }

        protected override void Update()
        {
            base.Update();
            List<IUpdateHandler> ordered = Live(priorityHandlers);
            // A stable sort, so handlers of equal order keep their registration order.
            ordered = new List<IUpdateHandler>(ordered.OrderBy(h => h.GetUpdateOrder()));
            ordered.AddRange(Live(updateHandlers));
            Run(ordered, false);
        }

        private void LateUpdate()
        {
            Run(Live(lateUpdateHandlers), true);
        }

        private void OnApplicationPause(bool paused)
        {
            GlobalEventManager.Raise(new AppLifeCyclePauseEvent(paused));
        }

        /// <summary>
        /// Drops destroyed handlers and returns a snapshot of the rest.
        /// </summary>
        private static List<IUpdateHandler> Live(List<IUpdateHandler> handlers)
        {
            handlers.RemoveAll(Utils.IsDestroyed);
            return new List<IUpdateHandler>(handlers);
        }

        private static void Run(List<IUpdateHandler> handlers, bool late)
        {
            for (int i = 0; i < handlers.Count; ++i)
            {
                IUpdateHandler handler = handlers[i];
                try
                {
                    if (!Utils.IsDestroyed(handler) && handler.CanUpdate())
                    {
                        if (late)
                            handler.HandleLateUpdate();
                        else
                            handler.HandleUpdate();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
