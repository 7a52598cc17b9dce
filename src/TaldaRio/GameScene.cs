using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// A scene where a game is played: counts down the current turn's time.
    /// </summary>
    public class GameScene : Scene
    {
        /// <summary>
        /// Milliseconds left in the current turn, counted down each frame.
        /// </summary>
        public float turnTimeProgressLeft;
        public bool ManualAbsentActive;
        public bool IsWaitingForUsers;

        public GameScene()
        {
            Type = SceneType.Game;
        }

        protected override void Update()
        {
            base.Update();
            turnTimeProgressLeft = Mathf.Max(0f, turnTimeProgressLeft - Time.deltaTime * 1000f);
        }
    }
}
