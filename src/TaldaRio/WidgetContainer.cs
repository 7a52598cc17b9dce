/*
 * Each frame, a container decides whether it may take input: the scene must exist, be ready and
 * not blocked, no admin menu or ad block may be active, no travel may be under way, and no
 * input-eating container may sit above it in the shared static open list. If it may, HandleInput
 * builds one InputData from the first touch or the left mouse button and resets the shared
 * breakInputChain flag. It then offers the input to child handlers sorted by input order, and runs
 * its own touch callbacks when none of them consumes it. Containers join and leave the sorted list
 * through EnableInput.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TaldaRio.Extensions;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    public class WidgetContainer : Node {
        public const int CONTAINER_ODER_DEFAULT = 0;
        public const int CONTAINER_ODER_CHAT = 10;

        [Header("WidgetContainer: Container behaviour")]
        public bool EatInput = true;
        public bool AlwaysOnTop;

        /// <summary>
        /// Static, so one flag is shared by every container and widget; HandleInput clears it at
        /// the start of each frame's dispatch.
        /// </summary>
        [HideInInspector]
        public static bool breakInputChain = false;

        private static ContainerSorter containerSorter = new ContainerSorter();

        /// <summary>
        /// Nulls sort first. Containers with the same AlwaysOnTop value sort by ascending
        /// GetContainerSortingOrder, and AlwaysOnTop ones come after the rest. The end of the list
        /// is treated as the top: with A (AlwaysOnTop, order 0) and B (order 10), A still sorts
        /// after B.
        /// </summary>
        private class ContainerSorter : IComparer<WidgetContainer>
        {
            public int Compare(WidgetContainer a, WidgetContainer b)
            {
                // null handling
                if (a == null || b == null)
                {
                    return a == null ? -1 : 1;
                }

                if (a.AlwaysOnTop == b.AlwaysOnTop)
                    return a.GetContainerSortingOrder().CompareTo(b.GetContainerSortingOrder());
                return a.AlwaysOnTop && !b.AlwaysOnTop ? 1 : -1;
            }
        }

        public static bool InputBlocked {
            get {
                return CurrentScene == null || CurrentScene.IsInputBlocked || !CurrentScene.IsSceneReady || AdminMenu.IsShowing();
            }
        }

        public virtual int GetContainerSortingOrder() {
            return CONTAINER_ODER_DEFAULT;
        }

        public static void SortContainers() {
            Node.openWidgetContainers.Sort(containerSorter);
        }

        /// <summary>
        /// UpdateSortingOrder runs on every call, but the list is re-sorted only when membership
        /// actually changed, so enabling an already-open container adds no duplicate and costs no
        /// sort.
        /// </summary>
        public void EnableInput(bool enable) {
            bool changed = false;
            if (enable) {
                changed = openWidgetContainers.AddUnique(this);
            }
            else {
                changed = openWidgetContainers.Remove(this);
            }
            UpdateSortingOrder();
            if (changed)
                SortContainers();
        }

        /// <summary>
        /// Tracing state is shared by all containers and refreshed from the UITrackInput log
        /// category before each use.
        /// </summary>
        private static bool trackInputStack;
        private static List<InputFrame> inputStack;

        public virtual bool CheckInputs()
        {
            trackInputStack = PSLog.IsEnabled(CommonLogCategories.UITrackInput);
            // print reasons why input is blocked
            if (trackInputStack)
            {
                if (CurrentScene == null)
                {
                    PSLog.L(CommonLogCategories.UITrackInput)(PSLog.Format(CommonLogCategories.UITrackInput, "InputBlocked : No scene found"));
                }
                else
                {
                    if (CurrentScene.IsInputBlocked)
                        PSLog.L(CommonLogCategories.UITrackInput)(PSLog.Format(CommonLogCategories.UITrackInput, "InputBlocked : Scene mutex"));

                    if (!CurrentScene.IsSceneReady)
                        PSLog.L(CommonLogCategories.UITrackInput)(PSLog.Format(CommonLogCategories.UITrackInput, "InputBlocked : Scene is not yet ready"));
                }
            }

            // && binds tighter than ||, so this reads (playing and ad block on) or InputBlocked.
            if (Application.isPlaying && GameController.Instance != null && GameController.Instance.BlockInputForAd || InputBlocked) return false;
            if (openWidgetContainers.Count == 0 || Traveler.IsTraveling) return false;
    
            WidgetContainer container = null;
            // Scans from the top of the list down and stops at this container. For the list [A, B,
            // C] with C eating input, B returns false. If this container is not in the list, any
            // EatInput container blocks it.
            for (int i = openWidgetContainers.Count - 1; i >= 0; --i) {
                container = openWidgetContainers[i];
                if (this == container) break; //our container
    
                //Currently open container is blocking us
                if (container.EatInput) return false;
            }
    
            return true;
        }
    
        public virtual bool OnBackButtonPressed() {
            return false;
        }

        protected override void OnAwake() {
            base.OnAwake();
            GameController.RegisterUpdateCallbackPriotity(this);
        }

        protected override void OnDie() {
            base.OnDie();
            // A destroyed container leaves the open list, so input reaches what lies below.
            EnableInput(false);
        }

        /// <summary>
        /// Update priority uses the same value as stacking order.
        /// </summary>
        public override int GetUpdateOrder() {
            return GetContainerSortingOrder();
        }
    
        protected virtual void OnTouchBegan(InputData input) {
            PushInputEvent(this, "OnTouchBegan");
        }
    
        protected virtual void OnTouchEnded(InputData input) {
            PushInputEvent(this, "OnTouchEnded");
        }
    
        protected virtual void OnTouchMoved(InputData input) {
            PushInputEvent(this, "OnTouchMoved");
        }

        // UPDATE
        protected override void OnUpdate() {
            base.OnUpdate();
    
            // Skips input for this frame when blocked.
            if (!CheckInputs()) return;
    
            HandleInput();
        }

        /// <summary>
        /// Handlers are sorted by descending GetInputOrder, so the highest order is tried first. A
        /// Widget on the container itself is appended after sorting and is therefore always offered
        /// the input last.
        /// </summary>
        protected virtual List<IInputHandler> GetInputWidgetList()
        {
            List<IInputHandler> children = GetAllChildrenInputProcessors(gameObject, 1);

            //Get any hotspot objects in this scene so we capture input on top of this container
            children.AddRange(CurrentScene.GetInputProcessors());

            children.Sort(Widget.widgetInputSorter);

            // If our container is a Widget, let it handle input after its children.
            Widget self = GetComponent<Widget>();
            if (self != null) {
                children.Add(self);
            }

            return children;
        }

        /// <summary>
        /// Stops at the first handler that reports a break while the touch is held. On release, a
        /// true result does not stop the loop, so every handler sees the release and this method
        /// returns false.
        /// </summary>
        protected virtual bool HandleChildrenInput(InputData inputData) {
            List<IInputHandler> childrenInputHandlers = GetInputWidgetList();
            if (childrenInputHandlers != null && childrenInputHandlers.Count > 0) {
                for (int i = 0; i < childrenInputHandlers.Count; ++i) {
                    if (childrenInputHandlers[i].HandleInput(inputData) && inputData.IsHeld) {
                        PushInputEvent(childrenInputHandlers[i], "Consumed");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the Began, Moved and Ended phases produce data. A stationary or cancelled touch
        /// returns null, so GenerateInputData then falls back to the mouse.
        /// </summary>
        private static InputData GenerateMobileInputData() {
            InputData inputData = null;
            if (Input.touchCount > 0) {
                // we only use the first touch, because we should not have multitouch based input
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended) {
                    inputData = new InputData {
                        WorldPos = Camera.main.ScreenToWorldPoint(touch.position)
                    };
                    inputData.TouchPos = new Vector2(inputData.WorldPos.x, inputData.WorldPos.y);
                    inputData.IsHeld = touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved;
                    inputData.IsDown = touch.phase == TouchPhase.Began;
                    inputData.IsUp = touch.phase == TouchPhase.Ended;
                    inputData.touch = touch;
                }
            }

            return inputData;
        }

        /// <summary>
        /// GetMouseButton is also true on the press frame, so IsDown always comes with IsHeld; on
        /// the release frame only IsUp is set.
        /// </summary>
        private static InputData GenerateDesktopInputData() {
            InputData inputData = null;
            bool isHeld = Input.GetMouseButton(0);
            bool isUp = Input.GetMouseButtonUp(0);

            if (isHeld || isUp) {
                inputData = new InputData {
                    WorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition)
                };
                inputData.TouchPos = new Vector2(inputData.WorldPos.x, inputData.WorldPos.y);
                inputData.IsHeld = isHeld;
                inputData.IsDown = Input.GetMouseButtonDown(0);
                inputData.IsUp = isUp;
            }

            return inputData;
        }

        /// <summary>
        /// Any exception, such as a missing main camera, is logged and turned into null, so that
        /// frame's input is skipped.
        /// </summary>
        public static InputData GenerateInputData() {
            try {
                return GenerateMobileInputData() ?? GenerateDesktopInputData();
            } catch (Exception e) {
                Debug.LogErrorFormat("Failed to generate input data: {0}", e);
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// The indent is the current entry count, so each later entry is indented one space more;
        /// the list must already exist, which InitInputEvents ensures.
        /// </summary>
        public static void PushInputEvent(object sender, string message, InputData data = null) {
            if (trackInputStack) {
                inputStack.Add( new InputFrame(inputStack.Count, sender, message, data));
            }
        }

        /// <summary>
        /// Entries print in order with arrows, then again in reverse, giving a nested trace. Two
        /// events A and B produce " -&gt; A", "  -&gt; B", "  &lt;- B", " &lt;- A".
        /// </summary>
        public void PopInputEvents() {
            if (trackInputStack) {
                StringBuilder debug = new StringBuilder("\n");
                for (int i = 0; i < inputStack.Count; ++i) {
                    debug.AppendLine( inputStack[i].Push() );
                }
                for (int i = inputStack.Count - 1; i >= 0; --i) {
                    debug.AppendLine(inputStack[i].Pop());
                }
                PSLog.L(CommonLogCategories.UITrackInput)(PSLog.Format(CommonLogCategories.UITrackInput, debug.ToString()));
                inputStack.Clear();
            }
        }

        public void InitInputEvents() {
            if (trackInputStack) {
                inputStack = inputStack ?? new List<InputFrame>();
            }
        }

        /// <summary>
        /// Order matters: tracing is set up before the first PushInputEvent, and breakInputChain is
        /// cleared before children run, so a break from an earlier frame does not block this one. A
        /// release always reaches OnTouchEnded, because HandleChildrenInput returns false for it.
        /// </summary>
        protected virtual void HandleInput() {
            InputData inputData = GenerateInputData();
            if (inputData == null) return;

            trackInputStack = PSLog.IsEnabled(CommonLogCategories.UITrackInput);
            InitInputEvents();

            breakInputChain = false; //< Reset input chain

            PushInputEvent(this, "HandleInput", inputData);
            if (inputData.IsHeld) {
                if (!HandleChildrenInput(inputData)) {
                    if (inputData.IsDown) {
                        OnTouchBegan(inputData);
                    }
                    else {
                        OnTouchMoved(inputData);
                    }
                }
            }
            else if (inputData.IsUp) {
                if (!HandleChildrenInput(inputData)) {
                    OnTouchEnded(inputData);
                }
            }

            PopInputEvents();
        }

        public void BlockInputMutex() {
            CurrentScene.Map(scene => scene.BlockInputMutex());
        }

        public void UnblockInputMutex() {
            CurrentScene.Map(scene => scene.UnblockInputMutex());
        }

        public void BlockInput() {
            // Forwards 1 as the block time to the overload.
            BlockInput(1f);
        }
        public virtual void BlockInput(float blockTime) {
        	CurrentScene.Map(scene => scene.BlockInput(blockTime));
        }

        /// <summary>
        /// A sender that is a Node is shown by its game-object path, and any other sender by
        /// ToString. Data, when given, is appended in parentheses.
        /// </summary>
        private struct InputFrame {
            public InputFrame(int indent, object sender, string message, InputData data = null) {
                indentStr = " ".Repeat(indent + 1);
                Node node = sender as Node;
                if (node) {
                    text = string.Format("{0}: {1}{2}", node.GetGameObjectPath(), message, data == null ? string.Empty : string.Format(" ({0})", data));
                } else {
                    text = string.Format("{0}: {1}{2}", sender, message, data == null ? string.Empty : string.Format(" ({0})", data));
                }
            }

            private string text;
            private string indentStr;

            public string Push() {
                return string.Format("{0}-> {1}", indentStr, text);
            }
            public string Pop() {
                return string.Format("{0}<- {1}", indentStr, text);
            }
        }
    }
}
