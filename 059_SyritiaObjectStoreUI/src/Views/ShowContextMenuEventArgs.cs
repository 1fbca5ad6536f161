namespace Syritia.ObjectStoreUI.Views
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Syritia.Components;

	/// <summary>
	/// Provides data for showing a context menu.
	/// </summary>
	[Obsolete()]
	public class ShowContextMenuEventArgs : EventArgs
	{
		/// <summary>
		/// The object the context menu is shown for.
		/// </summary>
		private object currentObject;

		/// <summary>
		/// The control the context menu is shown on.
		/// </summary>
		private Control control;

		/// <summary>
		/// The position of the context menu.
		/// </summary>
		private Point position;

		/// <summary>
		/// Initializes a new instance of the ShowContextMenuEventArgs class.
		/// </summary>
		/// <param name="currentObject">The object the context menu is shown for.</param>
		/// <param name="control">The control the context menu is shown on.</param>
		/// <param name="position">The position of the context menu.</param>
		public ShowContextMenuEventArgs(object currentObject, Control control, Point position)
		{
			// The values are stored without checks, so CurrentObject and CurrentControl may be
			// null. The Point is a struct and is copied, so later changes to the caller's variable
			// do not reach Position.
			this.currentObject = currentObject;
			this.control = control;
			this.position = position;
		}

		/// <summary>
		/// The object the context menu is shown for.
		/// </summary>
		public object CurrentObject
		{
			get
			{
				return this.currentObject;
			}
		}

		/// <summary>
		/// The control the context menu is shown on.
		/// </summary>
		public Control CurrentControl
		{
			get
			{
				return this.control;
			}
		}

		/// <summary>
		/// The position of the context menu.
		/// </summary>
		public Point Position
		{
			get
			{
				return this.position;
			}
		}
	}
}
