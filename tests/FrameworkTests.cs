/*
 * Tests the UI and framework layer: touch routing through widget containers, input blocking, input
 * tracing in the log, WidgetGroup notifications, and singletons updated by the GameController.
 * RecordingWidget appends each touch phase it receives to a static list, which the constructor
 * clears so that each test reads only its own events. CountingSingleton counts constructions,
 * initialisations and updates, and AdminCategory counts how often the admin menu opens and closes
 * it. Each test gets a GameController and a Scene from the constructor, and widgets made by
 * Widget() sit at the origin with a sprite whose sortingOrder sets their draw order.
 */
using TaldaRio;
using TaldaRio.Events;
using TaldaRio.UI.UITypes;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class RecordingWidget : Widget
    {
        /// <summary>
        /// Static, so events from every RecordingWidget land in one list in the order they arrive.
        /// </summary>
        public static readonly List<string> Events = new List<string>();
        public override void OnTouchBegan(InputData input) { base.OnTouchBegan(input); Events.Add(name + ":began"); }
        public override void OnTouchMoved(InputData input) { base.OnTouchMoved(input); Events.Add(name + ":moved"); }
        public override void OnTouchEnded(InputData input) { base.OnTouchEnded(input); Events.Add(name + ":ended"); }
    }

    public class CountingSingleton : Singleton<CountingSingleton, SingletonFeaturesAllUpdates>
    {
        /// <summary>
        /// Static and not reset by these tests, so it counts constructions across every test in the
        /// process.
        /// </summary>
        public static int Made;
        public int Updates, LateUpdates, Initialized;
        public CountingSingleton() { Made++; }
        protected override void Initialize() { base.Initialize(); Initialized++; }
        public override void HandleUpdate() { Updates++; }
        public override void HandleLateUpdate() { LateUpdates++; }
        /// <summary>
        /// Always willing to update, so each frame the GameController calls HandleUpdate and
        /// HandleLateUpdate.
        /// </summary>
        public override bool CanUpdate() { return true; }
    }

    public class AdminCategory : IAdminMenuCategory
    {
        public int Opened, Closed;
        public void OnOpen() { Opened++; }
        public void OnClose() { Closed++; }
        public GameObject GetGameObject() { return null; }
    }

    public class FrameworkTests : EngineTest
    {
        private readonly Scene scene;

        public FrameworkTests()
        {
            RecordingWidget.Events.Clear();
            MakeController();
            scene = Make<Scene>("Scene");
        }

        private RecordingWidget Widget(WidgetContainer container, string name, int order)
        {
            RecordingWidget widget = Make<RecordingWidget>(name, container.transform);
            widget.gameObject.AddComponent<SpriteRenderer>().sortingOrder = order;
            return widget;
        }

        [Fact]
        public void TouchReachesTopWidgetFirstThroughContainerUpdate()
        {
            WidgetContainer container = Make<WidgetContainer>("Container");
            container.EnableInput(true);
            Widget(container, "Low", 1).MoveEventInside = true;
            Widget(container, "High", 5).MoveEventInside = true;
            StandIn.Frame();
            Drag(Vector2.zero, new Vector2(0.2f, 0));
            // Each phase goes to High (order 5) before Low (order 1), and both get every phase, so
            // the top widget is served first without stopping the touch.
            Assert.Equal(new[] { "High:began", "Low:began", "High:moved", "Low:moved", "High:ended", "Low:ended" }, RecordingWidget.Events);
        }

        [Fact]
        public void ContainerAboveThatEatsInputBlocksTheOneBelow()
        {
            WidgetContainer below = Make<WidgetContainer>("Below");
            below.EnableInput(true);
            Widget(below, "B", 1);
            WidgetContainer above = Make<WidgetContainer>("Above");
            above.EnableInput(true);
            Widget(above, "A", 1);
            StandIn.Frame();
            Drag(Vector2.zero, Vector2.zero);
            // "Above" was opened later and eats input unless told otherwise, so B beneath it gets
            // no touch.
            Assert.DoesNotContain("B:began", RecordingWidget.Events);
            Assert.Contains("A:began", RecordingWidget.Events);

            // An AlwaysOnTop container sorts above, whatever its order of opening.
            below.AlwaysOnTop = true;
            WidgetContainer.SortContainers();
            RecordingWidget.Events.Clear();
            Drag(Vector2.zero, Vector2.zero);
            // "Below" is now on top and eats the touch, so A is skipped.
            Assert.Contains("B:began", RecordingWidget.Events);
            Assert.DoesNotContain("A:began", RecordingWidget.Events);

            // With "above" no longer eating input and "below" back under it, the touch passes
            // through to B.
            above.EatInput = false; below.AlwaysOnTop = false;
            WidgetContainer.SortContainers();
            RecordingWidget.Events.Clear();
            Drag(Vector2.zero, Vector2.zero);
            Assert.Contains("B:began", RecordingWidget.Events);

            // A container destroyed while open leaves the list and blocks nothing.
            Make<WidgetContainer>("Gone").EnableInput(true);
            Destroy(GameObject.Find("Gone"));
            RecordingWidget.Events.Clear();
            Drag(Vector2.zero, Vector2.zero);
            Assert.Contains("B:began", RecordingWidget.Events);
        }

        [Fact]
        public void NoInputWhileMutexHeldBeforeReadyOrTravelling()
        {
            WidgetContainer container = Make<WidgetContainer>("Container");
            container.EnableInput(true);
            RecordingWidget widget = Widget(container, "W", 1);
            // Until the scene's Start has run the scene is not ready.
            scene.enabled = false;
            Drag(Vector2.zero, Vector2.zero);
            Assert.Empty(RecordingWidget.Events);
            scene.enabled = true;

            // While the widget holds the input mutex, no touch reaches W.
            widget.BlockInputMutex();
            Drag(Vector2.zero, Vector2.zero);
            Assert.Empty(RecordingWidget.Events);
            widget.UnblockInputMutex();

            AdminCategory admin = new AdminCategory();
            // An open admin menu keeps touches from the widgets, and calling Close twice calls
            // OnClose only once.
            AdminMenu.Open(admin);
            Drag(Vector2.zero, Vector2.zero);
            AdminMenu.Close();
            AdminMenu.Close();
            Assert.Empty(RecordingWidget.Events);
            Assert.Equal(new[] { 1, 1 }, new[] { admin.Opened, admin.Closed });

            // The container and scene are kept across the load so W can still be touched in Next.
            // Next's loader presses the mouse while travel is under way.
            DontDestroyOnLoad(container.gameObject);
            DontDestroyOnLoad(scene.gameObject);
            StandIn.RegisterScene("Next", () => { new GameObject("GameCamera", typeof(Camera)); StandIn.MouseDown(Screen(Vector2.zero)); StandIn.Frame(); });
            Traveler.TravelTo("Next");
            // The press made during travel reaches no widget; once it is released, a fresh drag
            // reaches W.
            Assert.Empty(RecordingWidget.Events);
            StandIn.MouseUp(Screen(Vector2.zero)); StandIn.Frame();
            Drag(Vector2.zero, Vector2.zero);
            Assert.Contains("W:began", RecordingWidget.Events);
        }

        [Fact]
        public void TrackInputLogsTheFramesPushesAndPops()
        {
            // Enabling the UITrackInput category makes each input frame log a trace. "->" is
            // written as a call is pushed and "<-" as it pops, indented one space per depth:
            // Container at one space, Container/W at two.
            PSLog.EnableLogCat(CommonLogCategories.UITrackInput);
            WidgetContainer container = Make<WidgetContainer>("Container");
            container.EnableInput(true);
            Widget(container, "W", 1);
            StandIn.Frame();
            StandIn.MouseDown(Screen(Vector2.zero)); StandIn.Frame();
            string trace = Log.Last(l => l.Contains("->"));
            Assert.Contains(" -> Container: HandleInput", trace);
            Assert.Contains("  -> Container/W: OnTouchBegan", trace);
            Assert.Contains(" <- Container: HandleInput", trace);
        }

        [Fact]
        public void WidgetGroupNotifiesWithThePreviousValue()
        {
            WidgetGroup group = Make<WidgetGroup>("Group");
            List<string> seen = new List<string>();
            // Order notifications pass old value, new value, step and mode. When the last two are
            // left out, step is 1 and mode is Increment; the first old value is 0.
            group.OnGroupOrderInLayerChanged = (old, current, step, mode) => seen.Add(old + ">" + current + " " + step + mode);
            group.OnGroupRotationChanged = (old, current) => seen.Add(old.eulerAngles.z + ">" + current.eulerAngles.z);
            group.OnGroupOrderInLayerChangedNotification(3);
            group.OnGroupOrderInLayerChangedNotification(7, 2, WidgetGroup.OrderProgationMode.Set);
            group.OnGroupRotationChangedNotification(Quaternion.Euler(0, 0, 90));
            // With no rotation delegate, the notification still stores 180, so the next call
            // reports 180>0.
            group.OnGroupRotationChanged = null;
            group.OnGroupRotationChangedNotification(Quaternion.Euler(0, 0, 180));
            group.OnGroupRotationChanged = (old, current) => seen.Add(old.eulerAngles.z + ">" + current.eulerAngles.z);
            group.OnGroupRotationChangedNotification(Quaternion.identity);

            GameObject a = new GameObject("a"), b = new GameObject("b");
            WidgetGroup.OnChildReleasedDelegate released = (old, current) => seen.Add((old ? old.name : "none") + ">" + current.name);
            // The same release delegate is registered twice, yet each release is recorded once.
            // The first release has no previous child, shown as "none".
            group.RegisterDelegate(released);
            group.RegisterDelegate(released);
            group.OnChildReleasedNotification(a);
            group.OnChildReleasedNotification(b);
            Assert.Equal(new[] { "0>3 1Increment", "3>7 2Set", "0>90", "180>0", "none>a", "a>b" }, seen);
        }

        [Fact]
        public void SingletonIsMadeOnceLazilyAndUpdatedByGameController()
        {
            int before = CountingSingleton.Made;
            // InitializeStatic and Instance give one CountingSingleton, initialised once. Made
            // rises by one only if no earlier test in the process built it.
            CountingSingleton.InitializeStatic();
            CountingSingleton first = CountingSingleton.Instance;
            Assert.Same(first, CountingSingleton.Instance);
            Assert.Equal(before + (before == 0 ? 1 : 0), CountingSingleton.Made);
            Assert.Equal(1, first.Initialized);
            int updates = first.Updates, late = first.LateUpdates;
            // Two frames give two HandleUpdate and two HandleLateUpdate calls, driven through the
            // GameController made in the constructor.
            StandIn.Frames(2);
            Assert.Equal(updates + 2, first.Updates);
            Assert.Equal(late + 2, first.LateUpdates);
        }
    }
}
