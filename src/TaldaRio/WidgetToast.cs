using TaldaRio.UI.UITypes;

namespace TaldaRio
{
	/// <summary>
	/// One toast of ToastManager: shows its data's title and message, and tells when it is touched.
	/// </summary>
	public class WidgetToast : Widget
	{
		public delegate void OnManualDismissDelegate(WidgetToast toast);

		public event OnManualDismissDelegate OnManualDismiss;

		public WidgetToastData Data { get; private set; }

		/// <summary>
		/// Set on the toast that counts down; only that one is dismissed by a touch.
		/// </summary>
		public bool Last { get; set; }

		public void InitData(ToastManager manager, WidgetToastData data)
		{
			Data = data;
			tk2dTextMesh title = GetChildLabel("Title");
			title.text = data.Title;
			title.color = data.TitleColor;
			GetChildLabel("Message").text = data.Message;
		}

		public override void OnTouchEnded(InputData input)
		{
			base.OnTouchEnded(input);
			if (Last && Data.OnManualDismiss != null)
			{
				Data.OnManualDismiss(this);
			}
			if (OnManualDismiss != null)
			{
				OnManualDismiss(this);
			}
		}
	}
}
