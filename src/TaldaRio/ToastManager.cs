/*
 * Queues toast messages and shows them in three anchored slots, driven from OnLateUpdate. Each
 * frame, CheckAndShowToast moves one queued item into a free widget unless a scene travel or a
 * waiting game state holds it back. Only the oldest visible toast, flagged Last, runs a timed exit
 * sequence and reacts to touch. When it leaves, DismissActualToast returns it to the pool and
 * MoveActivesOneDown lays out the rest, handing the exit sequence to the new oldest. Scene travel
 * re-anchors the slots to the new camera and registers the manager for input.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TaldaRio.UI.UITypes;
using TaldaRio.Extensions;

namespace TaldaRio
{
	/// <summary>
	/// Shows at most three stacked toasts. Pooled widgets cycle between the unused and beingUsed
	/// queues, and new data waits in dataQueue until a slot frees.
	/// </summary>
	public class ToastManager : PersistentSingleton<ToastManager, ReuseGameObject>, IInputHandler
	{
		public WidgetToast exampleToast;

		private readonly Queue<WidgetToastData> dataQueue = new Queue<WidgetToastData>();
		private readonly Queue<WidgetToast> beingUsed = new Queue<WidgetToast>();
		private readonly Queue<WidgetToast> unused = new Queue<WidgetToast>();
		/// <summary>
		/// Slot anchors. OnAwake pools one widget per slot, so the number of visible toasts is
		/// limited by positions.Length.
		/// </summary>
		private readonly Transform[] positions = new Transform[3];
		/// <summary>
		/// Parent for idle pooled widgets.
		/// </summary>
		private GameObject farAway;

		protected override void OnAwake()
		{
			base.OnAwake();

			gameObject.name = "ToastManager";
			farAway = transform.FindChild("FarAway").gameObject;
			// Needs children named ToastPosition0..2 and Toast0..2; if one is missing, FindChild
			// yields null and this loop throws.
			for (int i = 0; i < positions.Length; i++)
			{
				positions[i] = transform.FindChild("AnchorTopRight/ToastPosition" + i);
				WidgetToast toast = transform.FindChild("FarAway/Toast" + i).GetComponent<WidgetToast>();
				toast.OnManualDismiss += DismissTouchedToast;
				unused.Enqueue(toast);
			}
		}

		protected override void OnTravelToSceneStarted(string prevScene, string newScene)
		{
			base.OnTravelToSceneStarted(prevScene, newScene);
		}

		protected override void OnTravelToSceneCompleted(string prevScene, string newScene)
		{
			//Assume new camera.
			base.OnTravelToSceneCompleted(prevScene, newScene);

			// Anchors the slots to the object named GameCamera in the newly loaded scene.
			tk2dCameraAnchor anchor = transform.FindChild("AnchorTopRight").GetComponent<tk2dCameraAnchor>();
			anchor.AnchorCamera = GameObject.Find("GameCamera").GetComponent<Camera>();

			DismissAll();

			GameController.Instance.CurrentScene.RegisterInputProcessor(this);
		}

		protected virtual GameObject InstantiateObject(GameObject go, Transform parent)
		{
			return InstantiateObject(go, parent, Vector2.zero);
		}

		protected virtual GameObject InstantiateObject(GameObject go, Transform parent, Vector3 newPos)
		{
			GameObject newGO = Instantiate(go);
			newGO.transform.parent = parent;
			newGO.transform.localScale = Vector3.one;
			newGO.transform.localPosition = newPos;
			return newGO;
		}

		protected override void OnLateUpdate()
		{
			base.OnLateUpdate();
			CheckAndShowToast();
		}

		public void AddNewToastData<T1>(T1 data) where T1 : WidgetToastData
		{
			dataQueue.Enqueue(data);
		}

		public void AddNewToastData(Achievement achiev)
		{
			AddNewToastData(new AchievementToastData(achiev));
		}

		private void CheckAndShowToast()
		{
			// While there is no free widget, no pending data, or a scene travel in progress, the
			// data simply stays queued.
			if (unused.Count == 0 || dataQueue.Count == 0 || Traveler.IsTraveling)
			{
				return;
			}

			if (GameController.Instance)
			{
				GameScene scene = GameController.Instance.CurrentScene as GameScene;
				if (scene)
				{
					// In a game scene, toasts also wait while manual absence is active or the
					// scene is waiting for users.
					if (scene.ManualAbsentActive || scene.IsWaitingForUsers)
					{
						return;
					}
				}
			}

			// Slots fill from the top index down: with three free widgets, the first toast takes
			// slot 2, the next slot 1, then slot 0.
			int pos = unused.Count - 1; //Highest position
			WidgetToast toast = unused.Dequeue();

			toast.InitData(this, dataQueue.Dequeue());
			// A toast shown while none is visible is the first to leave, so it gets the exit
			// sequence.
			ShowNewToast(toast, pos, beingUsed.Count <= 0);
		}


		private void ShowNewToast(WidgetToast toast, int position, bool firstToExit)
		{
			beingUsed.Enqueue(toast);

			Adopt(toast.transform, positions[position]);
			toast.StopAllActions();

			NodeAction appearAndConsume = firstToExit
				? new NodeActionSequence(CenterAction(), new NodeActionDelay(toast.Data.Delay), HideAction(), new NodeActionInvoke(() => DismissActualToast()))
				: CenterAction();


			toast.Last = firstToExit;
			// With three slots, slot 2 gets sorting order -60, slot 1 gets -70 and slot 0 gets
			// -80.
			int newSortingOrder = (position - positions.Length) * 10 - 50;
			toast.UpdateSortingOrder(newSortingOrder); //Only the bottom ones need to appear on top(bigger order)
			toast.RunAction(appearAndConsume, null);
		}
		private void MoveActivesOneDown()
		{
			// ToArray returns queue order, oldest first, so the oldest toast lands in slot 2.
			var actives = beingUsed.ToArray();
			for (int i = 0; i < actives.Length; i++)
			{
				int position = positions.Length - 1 - i; //Will be given backwards, from Max to Min (first off screen, then the rest)
				WidgetToast toast = actives[i];
				// y is kept rather than reset, so the following CenterAction starts from the
				// toast's current height.
				Adopt(toast.transform, positions[position], false);
				toast.StopAllActions();

				// True only for i = 0, the head of beingUsed, which therefore gets the exit
				// sequence.
				bool lastPosition = position + 1 == positions.Length;
				NodeAction appearAndConsume = !lastPosition
				? CenterAction()
				: new NodeActionSequence(CenterAction(), new NodeActionDelay(toast.Data.Delay), HideAction(), new NodeActionInvoke(() => DismissActualToast()));

				toast.Last = lastPosition;
				int newSortingOrder = (position - positions.Length) * 10 - 50;
				toast.UpdateSortingOrder(newSortingOrder); //Only the bottom ones need to appear on top(bigger order)
				toast.StopAllActions();
				toast.RunAction(appearAndConsume, null);
			}
		}
		public void DismissTouchedToast(WidgetToast toast)
		{
			// Only the toast due to exit next reacts. Clearing Last before the animation makes
			// repeated touches return here.
			if (!toast.Last)
			{
				return;
			}

			var disappearAndConsume = new NodeActionSequence(CenterAction(0), new NodeActionDelay(0), HideAction());
			toast.Last = false;
			toast.StopAllActions();
			// DismissActualToast dequeues the head of beingUsed, which is this toast because only
			// the head carries Last.
			disappearAndConsume.OnFinish(a =>
				DismissActualToast()
			);
			toast.RunAction(disappearAndConsume, null);
		}
		private void DismissActualToast(WidgetToast toast = null)
		{
			WidgetToast toDismiss = toast;
			if (toDismiss == null)
			{
				try
				{
					// Dequeue throws on an empty queue; the error is logged and nothing is
					// returned to the pool.
					toDismiss = beingUsed.Dequeue();
				}
				catch (System.Exception e)
				{
					Debug.LogError("Failed to get last used toast, might be already destroyed");
					Debug.LogException(e);
				}

			}

			if (toDismiss != null)
			{
				Adopt(toDismiss.transform, farAway.transform);
				unused.Enqueue(toDismiss);
				// Lays out the remaining toasts again so the new oldest starts its own exit timer.
				MoveActivesOneDown();
			}
		}

		/// <summary>
		/// Setting parent keeps the world position, so the localPosition read next is the offset
		/// from the new parent. x is kept, z becomes 0, and y is zeroed unless resetY is false.
		/// </summary>
		private static void Adopt(Transform child, Transform parent, bool resetY = true)
		{
			child.parent = parent;
			child.localScale = Vector3.one;
			var pos = child.localPosition;
			child.localPosition = new Vector3(pos.x, resetY ? 0 : pos.y, 0);
		}
		private NodeAction CenterAction(float lapse = 0.6f)
		{
			return new NodeActionMoveTo(lapse, Vector2.zero, false, Interpolator.Exp10Out);
		}
		private NodeAction HideAction(float lapse = 0.3f)
		{
			// Moves toward x = 500, over 0.3 seconds by default.
			return new NodeActionMoveTo(lapse, new Vector3(500, 0, 0));
		}

		private void DismissAll()
		{
			// DismissTouchedToast returns early for any toast not flagged Last, so only the oldest
			// starts leaving here; the others follow through the normal exit chain.
			foreach (var toast in beingUsed)
			{
				DismissTouchedToast(toast);
			}
		}

		#region singletonMethods

		/// <summary>
		/// The delay defaults to 3 seconds, and the Info and Error helpers always use that default.
		/// </summary>
		public static void FireToast(MessageToastData.MessageType type, string title, string message, float delay = 3.0f, WidgetToast.OnManualDismissDelegate onManualDismiss = null)
		{
			Instance.AddNewToastData(new MessageToastData(type, title, message, delay, onManualDismiss));
		}

		public static void FireInfoToast(string title, string message)
		{
			FireToast(MessageToastData.MessageType.Info, title, message);
		}

		public static void FireErrorToast(string title, string message)
		{
			FireToast(MessageToastData.MessageType.Error, title, message);
		}
		#endregion
		public List<IInputHandler> GetInputWidgetList()
		{
			List<IInputHandler> inputHandlers = Node.GetAllChildrenInputProcessors(gameObject, 1); //We need all first generation children regardless of if they are active; we will let each widget decide if they should be sensed.
			inputHandlers.Sort(Widget.widgetInputSorter);
			return inputHandlers;
		}

		public bool HandleChildrenInput(InputData inputData)
		{
			List<IInputHandler> inputHandlers = GetInputWidgetList();
			if (inputHandlers != null && inputHandlers.Count > 0)
			{
				for (int i = 0; i < inputHandlers.Count; i++)
				{
					// Stops the walk only when a handler takes the input and the input is held;
					// otherwise later handlers still receive it.
					if (inputHandlers[i].HandleInput(inputData) && inputData.IsHeld)
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool HandleInput(InputData inputData)
		{
			// Input is ignored while no toast is visible.
			return beingUsed.Count > 0 && HandleChildrenInput(inputData);
		}

		public int GetInputOrder()
		{
			// Evaluates to 2147482647.
			return Int32.MaxValue - 1000;
		}
	}
}
