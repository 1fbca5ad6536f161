/*
 * Event data giving the kind of change to an object and the name of the property it concerns.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	public class ObjectChangedEventArgs : EventArgs
	{
		public ObjectChangedEventArgs(AlterationType alterationType, string propertyName)
		{
			this.AlterationType = alterationType;
			this.PropertyName = propertyName;
		}

		public AlterationType AlterationType { get; }
		public string PropertyName { get; }
	}
}
