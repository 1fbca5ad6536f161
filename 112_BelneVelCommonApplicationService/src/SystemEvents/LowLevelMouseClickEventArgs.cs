namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;
	using System.Windows;
	using System.Windows.Input;

	/// <summary>
	/// Event arguments for low level mouse clicks.
	/// </summary>
	public class LowLevelMouseClickEventArgs : EventArgs
	{
		private MouseButton button;

		private MouseButtonState state;

		private Point position;

		/// <summary>
		/// Initializes a new instance of the <see cref="LowLevelMouseClickEventArgs"/> class.
		/// </summary>
		/// <param name="button">WPF mouse button</param>
		/// <param name="state">mouse button state</param>
		/// <param name="position">mouse position relative to window</param>
		public LowLevelMouseClickEventArgs(MouseButton button, MouseButtonState state, Point position)
		{
			this.button = button;
			this.state = state;
			// All three values are fixed at construction. Point is a struct, so the position is
			// copied and later changes by the caller do not reach handlers.
			this.position = position;
		}

		/// <summary>
		/// Gets the mouse button	
		/// </summary>
		public MouseButton Button
		{ 
			get
			{
				return this.button;
			}
		}

		/// <summary>
		/// Gets the button state
		/// </summary>
		public MouseButtonState ButtonState
		{ 
			get
			{
				return this.state;
			}
		}

		/// <summary>
		/// Gets the mouse position 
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
