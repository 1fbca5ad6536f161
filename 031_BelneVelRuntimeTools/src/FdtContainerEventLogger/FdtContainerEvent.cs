/*
 * Wraps one public event of the FDT container, found by reflection, so that a view can turn
 * listening to it on and off through IsActive. Turning it on binds HandleEvent to the event and
 * subscribes it, and turning it off removes that same delegate. Each change raises PropertyChanged
 * for IsActive.
 */
using System;
using System.ComponentModel;
using Syritia.Fdt.Container;
using BelneVel.AFApplicationCore;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public class FdtContainerEvent : INotifyPropertyChanged
	{
		private readonly ISyritiaFdtContainer fdtContainer;
		private readonly System.Reflection.EventInfo eventInfo;
		private Delegate handler;
		private bool isActive;
		public event PropertyChangedEventHandler PropertyChanged;
		public FdtContainerEvent(ISyritiaFdtContainer fdtContainer, System.Reflection.EventInfo eventInfo)
		{
			this.fdtContainer = fdtContainer;
			this.eventInfo = eventInfo;
		}
		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		public bool IsActive
		{
			get
			{
				return isActive;
			}
			set
			{
				if (isActive != value)
				{
					isActive = value;
					if (isActive)
					{
						// The delegate is created once and reused, so RemoveEventHandler receives
						// the same instance that AddEventHandler was given. An event whose signature does
						// not fit HandleEvent gets no delegate, and adding null changes nothing.
						if (handler == null)
						{
							handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, GetType().GetMethod("HandleEvent"), false);
						}
						eventInfo.AddEventHandler(fdtContainer, handler);
					}
					else if (handler != null)
					{
						eventInfo.RemoveEventHandler(fdtContainer, handler);
					}
					OnPropertyChanged("IsActive");
				}
			}
		}
		public void HandleEvent(object sender, EventArgs e)
		{
			// A call that arrives off the UI thread is sent again through the application's
			// synchronizer, so the method runs a second time on that thread.
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<EventArgs>(HandleEvent), new object[2] { sender, e });
			}
		}
		/// <summary>
		/// The reflected event's name, used for display through ToString and for sorting the list
		/// in the view model.
		/// </summary>
		public string Name
		{
			get
			{
				return eventInfo.Name;
			}
		}
		public override string ToString()
		{
			return Name;
		}
	}
}
