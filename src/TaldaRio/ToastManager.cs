using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using TaldaRio.UI.UITypes;
using System.Xml.Serialization;
using TaldaRio.Extensions;

namespace TaldaRio
{
	/// <summary>
	/// Shows at most three stacked toasts. Pooled widgets cycle between the unnused and beingUsed
	/// queues, and new data waits in dataQueu until a slot frees.
	/// </summary>
	public class ToastManager : PersistentSingleton<ToastManager, ReuseGameObject>, TaldaRio.UI.UITypes.IInputHandler
	{
		public WidgetToast exampleToast;

		private readonly Queue<WidgetToastData> dataQueu = new Queue<WidgetToastData>();
		private readonly Queue<WidgetToast> beingUsed = new Queue<WidgetToast>();
		private readonly Queue<WidgetToast> unnused = new Queue<WidgetToast>();
		private readonly Transform[] positions = new Transform[3];
		private GameObject farAway;

		protected override void OnAwake()
		{
			base.OnAwake();

			gameObject.name = "ToastManager";
			// Off-screen parent for idle toasts, named in the scene hierarchy.
			farAway = transform.FindChild("FarAway").gameObject;
			// The number of toast widgets and anchor positions is fixed by the positions array
			// length, so ToastPosition0..2 and Toast0..2 must exist as children.
			for (int i = 0; i < positions.Length; i++)
			{
				positions[i] = transform.FindChild("AnchorTopRight/ToastPosition" + i);
				WidgetToast toast = transform.FindChild("FarAway/Toast" + i).GetComponent<WidgetToast>();
				toast.OnManualDismiss += DismissTouchedToast;
				unnused.Enqueue(toast);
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

			// The anchor camera is rebound on every scene change, since each scene brings its own
			// GameCamera.
			tk2dCameraAnchor anchor = transform.FindChild("AnchorTopRight").GetComponent<tk2dCameraAnchor>();
			anchor.AnchorCamera = GameObject.Find("GameCamera").GetComponent<Camera>();

			DismissAll();

			PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene.RegisterInputProcessor(this);
		}

		protected virtual GameObject InstantiateObject(GameObject go, Transform parent)
		{
			return InstantiateObject(go, parent, Vector2.zero);
		}

		protected virtual GameObject InstantiateObject(GameObject go, Transform parent, Vector3 newPos)
		{
			GameObject newGO = Instantiate(go) as GameObject;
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
			dataQueu.Enqueue(data);
		}

		public void AddNewToastData(Achievement achiev)
		{
			AddNewToastData(new AchievementToastData(achiev));
		}

		private void CheckAndShowToast()
		{
			// Showing is deferred while travelling between scenes, and in a game scene while
			// manual absence is on or users are awaited.
			if (unnused.Count == 0 || dataQueu.Count == 0 || Traveler.IsTraveling)
			{
				return;
			}

			if (PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance)
			{
				GameScene scene = PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene as GameScene;
				if (scene)
				{
					if (scene.ManualAbsentActive || scene.IsWaitingForUsers)
					{
						return;
					}
				}
			}

			// With all three widgets free, the first toast takes position 2; each further one
			// takes the next lower slot.
			int pos = unnused.Count - 1; //Highest position
			WidgetToast toast = unnused.Dequeue();

			toast.InitData(this, dataQueu.Dequeue());
			// Only the toast shown when none is active gets the timed hide, so the oldest one is
			// always the one that counts down.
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
			// Example with three positions: position 2 gives -60 and position 0 gives -80, so
			// higher slots draw above lower ones.
			int newSortingOrder = (position - positions.Length) * 10 - 50;
			toast.UpdateSortingOrder(newSortingOrder); //Only the bottom ones need to appear on top(bigger order)
			toast.RunAction(appearAndConsume, null);
		}
		/// <summary>
		/// Runs after a dismissal. The oldest remaining toast moves to the highest slot and takes
		/// over the countdown and dismiss role.
		/// </summary>
		private void MoveActivesOneDown()
		{
			var reversed = beingUsed.ToArray();
			for (int i = 0; i < reversed.Length; i++)
			{
				int position = positions.Length - 1 - i; //Will be given backwards, from Max to Min (first off screen, then the rest)
				WidgetToast toast = reversed[i];
				Adopt(toast.transform, positions[position], false);
				toast.StopAllActions();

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
			// Only the toast flagged Last, the one counting down, reacts to touch.
			if (!toast.Last)
			{
				return;
			}

			var DisappearAndConsume = new NodeActionSequence(CenterAction(0), new NodeActionDelay(0), HideAction());
			toast.Last = false;
			toast.StopAllActions();
			DisappearAndConsume.OnFinish(a =>
				DismissActualToast()
			);
			toast.RunAction(DisappearAndConsume, null);
		}
		/// <summary>
		/// With no argument it removes the oldest active toast; Dequeue on an empty queue throws,
		/// and that is logged and ignored.
		/// </summary>
		private void DismissActualToast(WidgetToast _toast = null)
		{
			WidgetToast toDismiss = _toast;
			if (toDismiss == null)
			{
				try
				{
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
				unnused.Enqueue(toDismiss);
				MoveActivesOneDown();
			}
		}

		private static void Adopt(Transform child, Transform parent, bool resetY = true)
		{
			child.transform.parent = parent;
			child.transform.localScale = Vector3.one;
			var newPos = child.transform.localPosition;
			// resetY false keeps the current height, so the move action slides the toast to its
			// new slot from where it was.
			var newerPos = new Vector3(newPos.x, resetY ? 0 : newPos.y, 0);
			child.transform.localPosition = newerPos;
		}
		private NodeAction CenterAction(float lapse = 0.6f)
		{
			return new NodeActionMoveTo(lapse, Vector2.zero, false, Interpolator.Exp10Out);
		}
		private NodeAction HideAction(float lapse = 0.3f)
		{
			return new NodeActionMoveTo(lapse, new Vector3(500, 0, 0));
		}

		private void DismissAll()
		{
			// Only toasts flagged Last respond, so this starts the dismiss chain from the oldest
			// toast rather than removing all of them at once.
			foreach (var toast in beingUsed)
			{
				DismissTouchedToast(toast);
			}
		}

		#region singletonMethods

		public static void FireToast(MessageToastData.MessageType type, string title, string message, float delay = 3.0f, WidgetToast.OnManualDismissDelegate onManualDismiss = null)
		{
			PersistentSingleton<ToastManager, ReuseGameObject>.Instance.AddNewToastData(new MessageToastData(type, title, message, delay, onManualDismiss));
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
		public List<TaldaRio.UI.UITypes.IInputHandler> GetInputWidgetList()
		{
			List<TaldaRio.UI.UITypes.IInputHandler> widget_list = Node.GetAllChildrenInputProcessors(gameObject, 1); //We need all first generation children regardless of if they are active; we will let each widget decide if they sh0ould be sensed.
			widget_list.Sort(Widget.widgetInputSorter);
			return widget_list;
		}

		public bool HandleChildrenInput(InputData inputData)
		{
			List<TaldaRio.UI.UITypes.IInputHandler> widget_list = GetInputWidgetList();
			if (widget_list != null && widget_list.Count > 0)
			{
				for (int i = 0; i < widget_list.Count; i++)
				{
					if (widget_list[i].HandleInput(inputData) && inputData.IsHeld)
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool HandleInput(InputData inputData)
		{
			// Input is examined only while a toast is showing.
			return beingUsed.Count > 0 && HandleChildrenInput(inputData);
		}

		public int GetInputOrder()
		{
			// A very high order so toasts receive input ahead of other handlers.
			return Int32.MaxValue - 1000;
		}
	}
}
