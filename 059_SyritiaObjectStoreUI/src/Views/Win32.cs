/*
 * Declares P/Invoke entry points and the native structure layouts for manual painting. A caller
 * reads the pending region with GetUpdateRect before BeginPaint validates it, and must hand the
 * same PAINTSTRUCT back to EndPaint.
 */
namespace Syritia.ObjectStoreUI.Views
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The user32 paint functions the tree view uses for its double-buffered WM_PAINT.
	/// </summary>
	internal static class Win32
	{
		[DllImport("user32.dll")]
		public static extern int GetUpdateRect(IntPtr hWnd, ref RECT rect, bool erase);

		[DllImport("user32.dll")]
		public static extern IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paint);

		[DllImport("user32.dll")]
		public static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paint);

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct PAINTSTRUCT
		{
			public IntPtr hdc;
			public int fErase;
			public RECT rcPaint;
			public int fRestore;
			public int fIncUpdate;
			/// <summary>
			/// Marshalled inline as a fixed 32-byte block, so the managed struct has the same size
			/// as the native one.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] rgbReserved;
		}
	}
}
