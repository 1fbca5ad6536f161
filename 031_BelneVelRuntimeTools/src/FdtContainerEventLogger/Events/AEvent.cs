/*
 * Base class for the entries shown in the event logger. Each entry keeps its event name, an
 * optional sender and the local time at construction, and exposes an Info text that notifies bound
 * views when it changes.
 */
using System;
using System.ComponentModel;
using BelneVel.Common.ResourceAccess;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public abstract class AEvent : INotifyPropertyChanged
	{
		private IIndexedResourceAccessor resources;
		private readonly object sender;
		public IIndexedResourceAccessor Resources
		{
			get
			{
				if (resources == null)
				{
					resources = new FrameworkResourceAccessor("RuntimeTools");
				}
				return resources;
			}
		}
		private DateTime dateTime { get; set; }
		public string DateTime
		{
			get
			{
				// The invariant culture keeps the dots and colons literal, and the FFFF part drops
				// trailing zeros of the fraction.
				return dateTime.ToString("dd.MM.yyyy HH:mm:ss.FFFF", System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		public string Sender
		{
			get
			{
				if (sender != null)
				{
					// Gives the full type name of the sender, not its value, and is empty for
					// events created without a sender.
					return sender.GetType().ToString();
				}
				return string.Empty;
			}
		}
		public string EventName { get; private set; }
		private string info = string.Empty;
		public AEvent(object sender, string eventName)
		{
			this.sender = sender;
			dateTime = System.DateTime.Now;
			EventName = eventName;
		}
		public AEvent(string eventName)
			: this(null, eventName)
		{
		}
		public string Info
		{
			get
			{
				return info;
			}
			set
			{
				if (info != value)
				{
					info = value;
					OnPropertyChanged("Info");
				}
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			// Copying the handler first means a concurrent unsubscribe between the check and the
			// call cannot leave it null.
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
