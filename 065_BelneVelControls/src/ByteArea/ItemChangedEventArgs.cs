/*
 * Event data naming the item that changed and the property that changed on it, both fixed at
 * construction.
 */
using System;

namespace BelneVel.Controls.ByteArea
{
	public class ItemChangedEventArgs<T> : EventArgs
		where T : class
	{
		public ItemChangedEventArgs(T item, string propertyName)
		{
			this.Item = item;
			this.PropertyName = propertyName;
		}

		public T Item
		{
			get;
			private set;
		}

		public string PropertyName
		{
			get;
			private set;
		}
	}
}
