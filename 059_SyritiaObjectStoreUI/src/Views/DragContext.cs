using System;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI.Views
{
	/// <summary>
	/// Types of cursors during dragging.
	/// </summary>
	[Serializable]
	public enum DragCursorType
	{
		/// <summary>
		/// No cursor should be rendered during dragging.
		/// </summary>
		None,
		/// <summary>
		/// The drag icon should be rendered.
		/// </summary>
		DragIcon,
		/// <summary>
		/// A custom cursor should be rendered.
		/// </summary>
		Custom,
	}

	/// <summary>
	/// Direction for automatic scroll during dragging.
	/// </summary>
	[Serializable]
	enum AutoScrollDirection
	{
		/// <summary>
		/// No automatic auto scroll during drag and drop at the moment.
		/// </summary>
		None,
		/// <summary>
		/// Automatic scroll up during drag and drop is running at the moment.
		/// </summary>
		Up,
		/// <summary>
		/// Automatic scroll down during drag and drop is running at the moment.
		/// </summary>
		Down,
	}
}
