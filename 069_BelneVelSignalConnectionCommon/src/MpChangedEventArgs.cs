using System;

namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	/// Carries one change notification; Object may be null for changes that add or remove nothing
	/// from display.
	/// </summary>
	public class MpChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Arguments are stored as given with no validation, so any of the objects may be null.
		/// </summary>
		public MpChangedEventArgs(MpChangeType changeType, object objectType, object obj, object originalObj)
		{
			this.ChangeType = changeType;
			this.ObjectType = objectType;
			this.Object = obj;
			this.OriginalObject = originalObj;
		}

		/// <summary>
		/// Gets the change type. The user can check <see cref="MpChangeType"/> to find out the chang of what
		/// aspects have caused this event.
		/// </summary>
		/// <value>The change type.</value>
		public MpChangeType ChangeType { get; private set; }

		/// <summary>
		/// Gets the type of the object involving the event.
		/// </summary>
		/// <value>The type of the object involving the for event.</value>
		public object ObjectType { get; private set; }

		/// <summary>
		/// Gets the object being modified if any. For those changes not causing objects adding or deleting from display
		/// , this property might be empty.
		/// </summary>
		/// <value>The object being changed.</value>
		public object Object { get; private set; }

		/// <summary>
		/// Gets the original parental object related with the event. Any signal both connects part and the signal it is
		/// combined from will be sent to the listener for more information. 
		/// e.g. signal c is the combination of signal a and b. When the current signal is a, OriginalObject ought to be c.
		/// </summary>
		/// <value>The original object.</value>
		public object OriginalObject { get; private set; }
	}
}
