using System.Collections.Generic;
using TaldaRio.Extensions;
using TaldaRio.UI.Extensions;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Input handling node: decides whether a touch lands inside it, offers it to child handlers
    /// first when propagation is enabled, and fires began/moved/ended events for itself.
    /// </summary>
    public class Widget : Node, IInputHandler {
        public bool HasInput = true;
        public float ScaleBounds = 1f;
        [Header("Widget: Touch")]
        public bool MoveEventInside; //< Should we trigger a move event as soon as we are inside rather than when a touch occurs inside the widget

        public bool PropagateTouch; //< Should we allow input through the widget if it doesn't contain it
        [Tooltip("If TRUE we will pass through input even if we can not handle it out selfs")]
        public bool PropagateTouchPassThrough;
        [Tooltip("Always capture input even if the chain is broken by any of our children")]
        public bool AlwaysCaptureInput;

        [Header("Widget: Bounds")]
        public bool UseMaxBounds;
        public bool UseColliderIfExists;
        public bool InitialIgnoreBounds;

        [Header("Widget: Bounds Advanced")]
        [Tooltip("If TRUE the widget contains check will be true even if it's not visible. Use with care!")]
        public bool ContainsEvenIfNotVisible;

        public bool IsTouching { get; protected set; }

		public static WidgetInputSorter widgetInputSorter = new WidgetInputSorter();

        /// <summary>
        /// Sorts handlers by descending input order, so the handler with the highest sorting order
        /// (drawn on top) is asked first.
        /// </summary>
        public class WidgetInputSorter : IComparer<IInputHandler>
		{
			public int Compare(IInputHandler a, IInputHandler b)
			{
                return b.GetInputOrder().CompareTo(a.GetInputOrder());
			}
		}
        ///<summary> Stop Any and all input that ties into the currently active chain of handlers - So no more widgets will be able to capture this input </summary>
        protected void BreakInputChain() {
            // Static flag shared by every widget and container; it is reset only at the start of
            // each container's HandleInput pass.
            WidgetContainer.breakInputChain = true;
        }

        public virtual int GetInputOrder() {
            // The lowest sorting order among this widget's children decides where it sits in its
            // parent's input list.
            return this.GetLowestSortingOrderInChildren();
        }

        public virtual List<IInputHandler> GetInputWidgetList()
        {
            // Only collects handlers one level below this object, then sorts them top-most first.
            List<IInputHandler> children = GetAllChildrenInputProcessors(gameObject, 1);
            children.Sort(widgetInputSorter);
            return children;
        }

        public virtual bool HandleChildrenInput(InputData inputData) {
            List<IInputHandler> childrenInputHandlers = GetInputWidgetList();
            if (childrenInputHandlers != null && childrenInputHandlers.Count > 0) {
                for (int i = 0; i < childrenInputHandlers.Count; ++i) {
                    // A handler only consumes a held touch; on release every child is still asked,
                    // so each can end its own touch.
                    if (childrenInputHandlers[i].HandleInput(inputData) && inputData.IsHeld) {
                        WidgetContainer.PushInputEvent(childrenInputHandlers[i], "Consumed");
                        return true;
                    }
                }
            }
            return false;
        }

		public virtual bool CanHandleInput(InputData inputData)
		{
			// Once the chain has been broken in this pass, no later widget can pick up the touch,
			// even if it contains the point.
			return HasInput && !WidgetContainer.breakInputChain && ContainsPoint(inputData.TouchPos);
		}

        public virtual bool HandleInput(InputData inputData)
        {
            bool bChainBreak = false;

            if (inputData.IsHeld) {
                ///<summary>
                ///We could potentially use the children handled value but it would interfere with breakInputChain, 
                ///The reason we need to capture the input even if it's outside the objects if a hit already occured inside, if we allow this we
                ///could para through input on a bounding box, by setting ALWAYS CAPTURE INPUT all children beneath this or up the hierarchy chain of it's parents would be blocked from receiving input
                ///This is very powerful if you have for example a transparency bounding box around the entire screen, it means it will block ALL things underneath you for touches
                /// </summary>
                if (CanHandleInput(inputData)) {
                    // With propagation off, children never see the touch and this widget always
                    // handles it itself.
                    bChainBreak = ShouldPropagateTouch() && HandleChildrenInput(inputData);

                    // If a child consumed the touch, this widget still reacts only when
                    // AlwaysCaptureInput is set.
                    if (!bChainBreak || AlwaysCaptureInput) {
                        if (inputData.IsDown) {
                            OnTouchBegan(inputData);
                        }
				        else if (IsTouching && MoveEventInside) {
                            OnTouchMoved(inputData);
                        }
                    }
                }
                else if (IsTouching) {
                    // A touch that began here keeps getting move events after it leaves the
                    // bounds, so a drag is never dropped halfway.
                    OnTouchMoved(inputData);
                }
                else if (ShouldPropagateTouchPassThrough()) {
                    bChainBreak = HandleChildrenInput(inputData);
                }
            }
            else if (inputData.IsUp) {
                // Children get the release first, so nested touches end before this widget's own
                // OnTouchEnded.
                HandleChildrenInput(inputData);

                if (IsTouching) {
                    OnTouchEnded(inputData);
                }
            }
            // A break set anywhere in this pass also reports as consumed to the caller.
            return bChainBreak || WidgetContainer.breakInputChain;
        }

        ///<summary> Unity calls this, do not call this manually. USE: IgnoreBounds(bool) </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
            // Applied once on awake; later changes need IgnoreBounds(bool).
            if (InitialIgnoreBounds) {
                IgnoreBounds(InitialIgnoreBounds);
            }
        }
        public void IgnoreBounds(bool ignore) {
            this.SetIgnoreBounds(ignore);
        }

        public virtual Bounds GetBounds()
        {
            return gameObject.GetBounds();
        }

		public virtual Bounds GetMaxBounds(string[] ignore = null)
		{
            return gameObject.GetMaxBounds(ignore);
		}


        public bool Intersects(Widget other)
		{
			return GetBounds().Intersects(other.GetBounds());
		}
		public bool ContainsOther(Widget other)
		{
			return GetBounds().ContainsOther2D(other.GetBounds());
		}

		/**
		 * DEPRECATED! Use ContainsPoint()
		 */
		[System.Obsolete("Contains(Vector2 point) is deprecated, please use ContainsPoint(Vector2 point) instead.")]
		public bool Contains(Vector2 point)
		{
			return GetMaxBounds().Contains2D(point);
		}

		public bool IsNear(Widget other, float threshold)
		{
			// Compares squared distances, so threshold 2 matches any widget closer than 2 units
			// (squared distance under 4).
			return (other.transform.position - transform.position).sqrMagnitude < threshold * threshold;
		}

        /// <summary>
        /// Returns the squared distance despite the name; compare it against a squared radius.
        /// </summary>
        public float SqrtDistTo(Vector2 point)
        {
            return (point - (Vector2)transform.position).sqrMagnitude;
        }

        public float SqrtDistTo(Widget other)
        {
            return ((Vector2)(other.transform.position - transform.position)).sqrMagnitude;
        }

        public virtual void OnTouchBegan(InputData input)
        {
            WidgetContainer.PushInputEvent(this, "OnTouchBegan");
            // IsTouching is set only here and cleared in OnTouchEnded; subclasses that override
            // these must call the base to keep move and end routing correct.
            IsTouching = true;
        }

		public virtual void OnTouchMoved(InputData input)
		{
			WidgetContainer.PushInputEvent(this, "OnTouchMoved");
		}

		public virtual void OnTouchEnded(InputData input)
		{
			WidgetContainer.PushInputEvent(this, "OnTouchEnded");
            IsTouching = false;
		}

		protected virtual bool CheckContainsPoint(Vector2 point)
		{
            // Hidden widgets never contain a point unless ContainsEvenIfNotVisible is set.
            if(!ContainsEvenIfNotVisible && !this.IsVisible()) {
                return false;
            }

            // A 2D collider, when present and enabled by the flag, replaces the bounds test
            // entirely.
            if (UseColliderIfExists && GetComponent<Collider2D>() != null) {
                return GetComponent<Collider2D>().OverlapPoint(point);
            }

			// ScaleBounds scales the hit box, e.g. 1.2 makes a 10-unit-wide widget accept touches
			// over 12 units.
			return UseMaxBounds ? this.GetScaledMaxBounds(ScaleBounds).Contains2D(point) : this.GetScaledBounds(ScaleBounds).Contains2D(point);
		}


		public virtual bool ContainsPoint(Vector2 point)
		{
			return CheckContainsPoint(point);
		}

		public virtual bool ShouldPropagateTouch()
		{
            return PropagateTouch && !WidgetContainer.breakInputChain;
		}

        public virtual bool ShouldPropagateTouchPassThrough()
        {
            return PropagateTouchPassThrough && !WidgetContainer.breakInputChain;
        }

        public virtual bool CheckInputs() {
            // Input passes if any enclosing container allows it; a widget with no container never
            // receives input this way.
            WidgetContainer[] containers = GetComponentsInParent<WidgetContainer>();
            for (int i = 0; i < containers.Length; ++i) {
                if (containers[i].CheckInputs()) {
                    return true;
                }
            }

            return false;
        }

        public void BlockInputMutex() {
            Scene gameScene = CurrentScene;
            // Without a current scene this does nothing.
            if (gameScene) {
                gameScene.BlockInputMutex();
            }
        }

        public void UnblockInputMutex() {
            Scene gameScene = CurrentScene;
            if (gameScene) {
                gameScene.UnblockInputMutex();
            }
        }
    }
}
