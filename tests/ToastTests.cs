/*
 * Tests how ToastManager queues and places toasts on a layout built in code: three toasts parked
 * under a far-away parent and three slot transforms under a top-right camera anchor. A toast's
 * slot is read from the name of its current parent, so Slots gives the layout as one character per
 * toast. Frames drive the manager, which holds toasts while the game scene has its absent flag or
 * waits for users, and dismisses them on timeout, on travel or on a touch. The store tests also
 * use BuildToasts to read purchase notifications.
 */
using TaldaRio;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    public class ToastTests : EngineTest, IDisposable
    {
        private readonly WidgetToast[] toasts = new WidgetToast[3];
        private readonly ToastManager manager;

        public ToastTests()
        {
            MakeController();
            manager = BuildToasts(toasts);
        }

        public void Dispose() { DestroyImmediate(manager.gameObject); }

        private static Transform Child(string name, Transform parent, float y)
        {
            Transform child = new GameObject(name).transform;
            child.SetParent(parent, false);
            child.localPosition = new Vector3(0, y, 0);
            return child;
        }

        /// <summary>A scene's ToastManager: three 4x2 toasts far away, three slots on screen.</summary>
        internal static ToastManager BuildToasts(WidgetToast[] toasts)
        {
            Transform root = new GameObject("ToastManager").transform;
            Transform far = Child("FarAway", root, 100);
            Transform anchor = Make<tk2dCameraAnchor>("AnchorTopRight", root).transform;
            for (int i = 0; i < 3; i++)
            {
                // Slot i sits at height 3*i-3 on the anchor, that is -3, 0 and 3, while FarAway
                // sits at 100.
                Child("ToastPosition" + i, anchor, 3 * i - 3);
                toasts[i] = Make<WidgetToast>("Toast" + i, far);
                toasts[i].gameObject.AddComponent<SpriteRenderer>().size = new Vector2(4, 2);
                Make<tk2dTextMesh>("Title", toasts[i].transform);
                Make<tk2dTextMesh>("Message", toasts[i].transform);
            }
            return root.gameObject.AddComponent<ToastManager>();
        }

        /// <summary>Each toast's slot, or F when far away.</summary>
        private string Slots() => string.Concat(toasts.Select(t => t.transform.parent.name.Replace("ToastPosition", "").Replace("FarAway", "F")));

        [Fact]
        public void ThreeToastsStackTheOldestHidesAndTheFourthWaits()
        {
            GameScene game = Make<GameScene>("Game");
            // While either flag is set no toast leaves FarAway, even with four queued.
            game.ManualAbsentActive = true;
            ToastManager.FireInfoToast("a", "1");
            ToastManager.FireErrorToast("b", "2");
            manager.AddNewToastData(new Achievement { Name = "c", Description = "3" });
            ToastManager.FireInfoToast("d", "4");
            StandIn.Frames(2);
            game.ManualAbsentActive = false;
            game.IsWaitingForUsers = true;
            StandIn.Frames(2);
            Assert.Equal("FFF", Slots());

            game.IsWaitingForUsers = false;
            StandIn.Frames(4);
            // Toast 0, the oldest, is in slot 2 and toast 2 in slot 0; the fourth toast waits,
            // since only three toast objects exist.
            Assert.Equal("210", Slots());
            tk2dTextMesh[] titles = toasts.Select(t => t.GetChildLabel("Title")).ToArray();
            Assert.Equal("abc", string.Concat(titles.Select(t => t.text)));
            // The error toast's title is red and the info toast's title is white.
            Assert.Equal(Color.red, titles[1].color);
            Assert.Equal(Color.white, titles[0].color);

            // 0.6 s in, 3 s shown, 0.3 s out; the next oldest then counts down on top.
            StandIn.Frames(40, 0.1f);
            // After 4 s toast 0 has left and come back in slot 0 with the fourth toast's title,
            // and the other two sit one slot higher.
            Assert.Equal("021", Slots());
            Assert.Equal("d", titles[0].text);
            Assert.True(toasts[1].Last);
        }

        [Fact]
        public void AfterTravelToastsTakeInputAndAreDismissed()
        {
            ToastManager.FireInfoToast("a", "1");
            ToastManager.FireInfoToast("b", "2");
            StandIn.Frames(2);
            // The new scene has its own camera and a container taking input, and it fires a third
            // toast while loading.
            StandIn.RegisterScene("Next", () =>
            {
                new GameObject("GameCamera", typeof(Camera));
                Make<Scene>("Scene");
                Make<WidgetContainer>("Container").EnableInput(true);
                ToastManager.FireInfoToast("c", "3");
                StandIn.Frame();
            });
            Traveler.TravelTo("Next");
            Assert.Equal("21F", Slots());
            // The anchor follows the new scene's main camera.
            Assert.Same(Camera.main, manager.GetComponentInChildren<tk2dCameraAnchor>().AnchorCamera);

            // The travel dismissed the oldest; the third shows after the travel.
            StandIn.Frames(5, 0.1f);
            Assert.Equal("F21", Slots());
            // A touch dismisses only the toast that counts down.
            Drag(toasts[2].transform.position, toasts[2].transform.position);
            StandIn.Frames(5, 0.1f);
            Assert.Equal("F21", Slots());
            Drag(toasts[1].transform.position, toasts[1].transform.position);
            StandIn.Frames(5, 0.1f);
            Assert.Equal("FF2", Slots());
        }
    }
}
