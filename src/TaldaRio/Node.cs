using System.Collections.Generic;
using TaldaRio.Extensions;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// Base of every scene object of the framework: maps Unity's messages to overridable hooks,
    /// runs timed actions and looks up children by name.
    /// </summary>
    public class Node : MonoBehaviour, IUpdateHandler
    {
        protected static List<WidgetContainer> openWidgetContainers = new List<WidgetContainer>();

        private readonly List<NodeAction> runningActions = new List<NodeAction>();
        private int sortingOrder;
        private bool hasSortingOrder;

        /// <summary>
        /// The scene registered with GameController, or null before any scene woke up.
        /// </summary>
        public static Scene CurrentScene
        {
            get { return GameController.CurrentSceneStatic; }
        }

        public List<NodeAction> RunningActions
        {
            get { return runningActions; }
        }

        public bool IsActive
        {
            get { return this != null && isActiveAndEnabled; }
        }

        #region Unity messages
        private void Awake()
        {
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        private void OnEnable()
        {
            OnActiveChanged(true);
        }

        private void OnDisable()
        {
            OnActiveChanged(false);
        }

        private void OnDestroy()
        {
            OnDie();
        }

        private void OnValidate()
        {
            OnEditorChanged();
        }

        /// <summary>
        /// Unity's per-frame message: only advances the running actions.
        /// </summary>
        protected virtual void Update()
        {
            if (runningActions.Count > 0)
            {
                UpdateActions(Time.deltaTime);
            }
        }
        #endregion

        #region Hooks
        protected virtual void OnAwake() { }
        protected virtual void OnStart() { }
        protected virtual void OnActiveChanged(bool active) { }
        protected virtual void OnDie() { }
        protected virtual void OnEditorChanged() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnLateUpdate() { }
        #endregion

        #region IUpdateHandler
        public void HandleUpdate()
        {
            OnUpdate();
        }

        public void HandleLateUpdate()
        {
            OnLateUpdate();
        }

        public virtual int GetUpdateOrder()
        {
            return 0;
        }

        public virtual bool CanUpdate()
        {
            return IsActive;
        }
        #endregion

        #region Actions
        /// <summary>
        /// Starts an action on this node; an inactive or destroyed node runs nothing and returns
        /// false.
        /// </summary>
        public bool RunAction(NodeAction action, NodeAction.OnFinishDelegate onFinish = null)
        {
            if (action == null || !IsActive)
            {
                return false;
            }
            if (onFinish != null)
            {
                action.OnFinish(onFinish);
            }
            runningActions.Remove(action);
            runningActions.Add(action);
            action.Begin(this);
            return true;
        }

        public virtual void UpdateActions(float deltaSeconds)
        {
            NodeAction[] actions = runningActions.ToArray();
            for (int i = 0; i < actions.Length; ++i)
            {
                // An action stopped by an earlier one's callback does not step any more.
                if (runningActions.Contains(actions[i]) && actions[i].Step(deltaSeconds))
                {
                    runningActions.Remove(actions[i]);
                    actions[i].Finish();
                }
            }
        }

        public void StopAction(NodeAction action)
        {
            runningActions.Remove(action);
        }

        /// <summary>
        /// Stops the running actions of type T that are the given action (any, when null) and
        /// carry the given tag (any, when null).
        /// </summary>
        public void StopAction<T>(T action, string tag) where T : NodeAction
        {
            runningActions.RemoveAll(a => a is T && (action == null || a == action) && (tag == null || a.Tag == tag));
        }

        public void StopAllActions()
        {
            runningActions.Clear();
        }
        #endregion

        #region Lookups
        public Transform GetChildTransform(string childName)
        {
            return FindDescendant(transform, childName);
        }

        public GameObject GetChildGameObject(string childName)
        {
            Transform child = GetChildTransform(childName);
            return child != null ? child.gameObject : null;
        }

        private T GetChildComponent<T>(string childName) where T : Component
        {
            Transform child = GetChildTransform(childName);
            return child != null ? child.GetComponent<T>() : null;
        }

        public tk2dTextMesh GetChildLabel(string childName)
        {
            return GetChildComponent<tk2dTextMesh>(childName);
        }

        public tk2dSprite GetChildSprite(string childName)
        {
            return GetChildComponent<tk2dSprite>(childName);
        }

        public T GetChildWidget<T>(string childName) where T : Widget
        {
            return GetChildComponent<T>(childName);
        }

        public Avatar GetChildAvatar(string childName)
        {
            return GetChildComponent<Avatar>(childName);
        }

        /// <summary>
        /// Looks the name up among all active objects, not only this node's children.
        /// </summary>
        public Transform GetTransform(string objectName)
        {
            GameObject found = GameObject.Find(objectName);
            return found != null ? found.transform : null;
        }

        /// <summary>
        /// Looks the name up among all active objects and takes its avatar.
        /// </summary>
        public Avatar GetAvatar(string objectName)
        {
            Transform found = GetTransform(objectName);
            return found != null ? found.GetComponent<Avatar>() : null;
        }

        private static Transform FindDescendant(Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child.name == childName)
                {
                    return child;
                }
                Transform found = FindDescendant(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the input handlers below root, inactive ones too. Objects without a handler are
        /// passed through; depth says how many generations of handlers are collected.
        /// </summary>
        public static List<IInputHandler> GetAllChildrenInputProcessors(GameObject root, int depth)
        {
            List<IInputHandler> handlers = new List<IInputHandler>();
            CollectInputProcessors(root.transform, depth, handlers);
            return handlers;
        }

        private static void CollectInputProcessors(Transform parent, int depth, List<IInputHandler> handlers)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                IInputHandler[] found = child.GetComponents<IInputHandler>();
                handlers.AddRange(found);
                int childDepth = found.Length > 0 ? depth - 1 : depth;
                if (childDepth > 0)
                {
                    CollectInputProcessors(child, childDepth, handlers);
                }
            }
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Moves every renderer of this node's tree so that the lowest sits at the given order,
        /// keeping their distances, and stores the order.
        /// </summary>
        public void UpdateSortingOrder(int order)
        {
            sortingOrder = order;
            hasSortingOrder = true;
            int offset = order - this.GetLowestSortingOrderInChildren();
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].sortingOrder += offset;
            }
        }

        /// <summary>
        /// Applies the stored order again; does nothing before an order was stored.
        /// </summary>
        public void UpdateSortingOrder()
        {
            if (hasSortingOrder)
            {
                UpdateSortingOrder(sortingOrder);
            }
        }
        #endregion
    }
}
