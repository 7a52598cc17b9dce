using TaldaRio;
using UnityEngine;

namespace Dominoes.Tests
{
    /// <summary>
    /// Base of the tests: a fresh engine in play mode with a camera, and helpers to click in world
    /// space and to capture the log.
    /// </summary>
    public abstract class EngineTest : Node
    {
        protected const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        protected readonly List<string> Log = new List<string>();

        protected EngineTest()
        {
            StandIn.Reset();
            StandIn.Play();
            openWidgetContainers.Clear();
            // Objects of earlier tests are gone without their OnDestroy, so their listeners go too.
            ((System.Collections.IDictionary)typeof(TaldaRio.Events.GlobalEventManager).GetField("listeners", statics).GetValue(null)).Clear();
            Application.logMessageReceived += (text, stack, type) => Log.Add(text);
            new GameObject("GameCamera", typeof(Camera));
        }

        protected static T Make<T>(string name, Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        protected static GameController MakeController()
        {
            return Make<GameController>("GameController");
        }

        protected static Vector2 Screen(Vector2 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        /// <summary>Runs frames, giving the server time to answer, until done or the frames run out.</summary>
        protected static void Pump(Func<bool> done, int frames = 500, int sleepMs = 10)
        {
            for (int i = 0; i < frames && !done(); i++) { Thread.Sleep(sleepMs); StandIn.Frame(); }
        }

        /// <summary>Press, move and release the mouse over world points, a frame each.</summary>
        protected static void Drag(Vector2 from, Vector2 to)
        {
            StandIn.MouseDown(Screen(from)); StandIn.Frame();
            StandIn.MouseMove(Screen(to)); StandIn.Frame();
            StandIn.MouseUp(Screen(to)); StandIn.Frame();
        }
    }
}
