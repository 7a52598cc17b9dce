/*
 * Declares a popup contract: Prepare takes a string-keyed configuration dictionary, Show and Close
 * drive display, and five plain lifecycle events sit beside Dismiss and Action, which carry
 * PopupEventArgs. OnDismiss and OnAction take that same argument type.
 */
using System;

namespace DeltaDNA.Messaging
{
	public interface IPopup
	{
		// Events
		event EventHandler BeforePrepare;
		event EventHandler AfterPrepare;
		event EventHandler BeforeShow;
		event EventHandler BeforeClose;
		event EventHandler AfterClose;
		event EventHandler<PopupEventArgs> Dismiss;
		event EventHandler<PopupEventArgs> Action;

		// Methods
		void Prepare(System.Collections.Generic.Dictionary<string, object> configuration);
		void Show();
		void Close();
		void OnDismiss(PopupEventArgs eventArgs);
		void OnAction(PopupEventArgs eventArgs);
	}
}
