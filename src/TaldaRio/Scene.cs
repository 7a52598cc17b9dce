using System.Collections.Generic;
using TaldaRio.Jobs;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// The root node of a loaded scene: registers as GameController's current scene on awake, is
    /// ready after its start, and holds the scene's input blocks and extra input processors.
    /// </summary>
    public class Scene : Node
    {
        public enum SceneType
        {
            Entry,
            Login,
            Lobby,
            Game
        }

        public SceneType Type = SceneType.Entry;

        /// <summary>
        /// Whether ThemeManager applies the theme's backgrounds and logo to this scene.
        /// </summary>
        public bool ShouldOverrideTheme = true;

        private readonly List<IInputHandler> inputProcessors = new List<IInputHandler>();
        private int inputMutex;
        private float inputBlockedUntil;

        public bool IsSceneReady { get; private set; }

        public bool IsInputBlocked
        {
            get { return inputMutex > 0 || Time.time < inputBlockedUntil; }
        }

        public bool IsGame
        {
            get { return Type == SceneType.Game; }
        }

        /// <summary>
        /// A scene that applies the theme itself returns true; it may replace the gate, which it
        /// must open when done.
        /// </summary>
        public virtual bool HandleTheme(ref MultiGate gate)
        {
            return false;
        }

        public SceneType GetSceneType()
        {
            return Type;
        }

        public string GetSceneName()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            GameController.SetCurrentScene(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            IsSceneReady = true;
        }

        public void BlockInputMutex()
        {
            ++inputMutex;
        }

        public void UnblockInputMutex()
        {
            inputMutex = Mathf.Max(0, inputMutex - 1);
        }

        /// <summary>
        /// Blocks input for the given seconds from now.
        /// </summary>
        public void BlockInput(float seconds)
        {
            inputBlockedUntil = Mathf.Max(inputBlockedUntil, Time.time + seconds);
        }

        public void RegisterInputProcessor(IInputHandler processor)
        {
            if (!inputProcessors.Contains(processor))
            {
                inputProcessors.Add(processor);
            }
        }

        public IEnumerable<IInputHandler> GetInputProcessors()
        {
            inputProcessors.RemoveAll(Utils.IsDestroyed);
            return inputProcessors;
        }
    }
}
