using UnityEngine;

namespace TaldaRio
{
	/// <summary>
	/// What a toast shows, and for how many seconds it counts down before it hides.
	/// </summary>
	public class WidgetToastData
	{
		public string Title;
		public string Message;
		public Color TitleColor = Color.white;
		public float Delay = 3.0f;
		public WidgetToast.OnManualDismissDelegate OnManualDismiss;
	}

	/// <summary>
	/// An info or error message; error titles show in red.
	/// </summary>
	public class MessageToastData : WidgetToastData
	{
		public enum MessageType
		{
			Info,
			Error
		}

		public MessageToastData(MessageType type, string title, string message, float delay, WidgetToast.OnManualDismissDelegate onManualDismiss)
		{
			Title = title;
			Message = message;
			Delay = delay;
			OnManualDismiss = onManualDismiss;
			if (type == MessageType.Error)
			{
				TitleColor = Color.red;
			}
		}
	}

	/// <summary>
	/// An achievement the player has just won.
	/// </summary>
	public class Achievement
	{
		public string Name;
		public string Description;
	}

	public class AchievementToastData : WidgetToastData
	{
		public AchievementToastData(Achievement achievement)
		{
			Title = achievement.Name;
			Message = achievement.Description;
		}
	}
}
