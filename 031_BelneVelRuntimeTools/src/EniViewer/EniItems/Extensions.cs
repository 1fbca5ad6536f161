/*
 * Helpers shared by the drawing proxies: little-endian integer reads from init-command data,
 * formatting of bit addresses as total bits plus byte.bit, and a stroked curly brace fitted into a
 * rectangle.
 */
using System.Windows;
using System.Windows.Media;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
	public static class Extensions
	{
		public static int ReadInteger(this byte[] bytes, int offset)
		{
			return ReadInteger(bytes, offset, 4);
		}

		/// <summary>
		/// Reads length bytes starting at offset as little-endian, building from the highest byte
		/// down; e.g. bytes 0x34, 0x12 with length 2 give 0x1234. With length 4, a top byte of 0x80
		/// or more yields a negative int.
		/// </summary>
		public static int ReadInteger(this byte[] bytes, int offset, int length)
		{
			int res = 0;
			for (int i = length - 1; i >= 0; i--)
			{
				res <<= 8;
				res |= (bytes[offset + i]) & 0xFF;
			}

			return res;
		}

		public static string ToAddressString(this long value)
		{
			// Shows the bit address, then the byte and the bit within that byte; 19 becomes "19
			// (2.3)".
			return string.Format("{0} ({1}.{2})", value, value / 8, value % 8);
		}

		public static string ToAddressString(this uint value)
		{
			return ((long)value).ToAddressString();
		}

		public static string ToAddressString(this int value)
		{
			return ((long)value).ToAddressString();
		}

		/// <summary>
		/// Four arcs, each with radii of a quarter width and half height, run from the top-left
		/// corner down to the bottom centre and back up to the top-right; the shape is stroked with
		/// pen and not filled.
		/// </summary>
		public static void DrawCurlyBracket(this DrawingContext drawingContext, Pen pen, Rect rect)
		{
			Size size = new Size((rect.Width / 4), (rect.Height / 2));
			double x1 = rect.Left;
			double x2 = rect.Left + (rect.Width / 4);
			double x3 = rect.Left + (rect.Width / 2);
			double x4 = rect.Left + ((rect.Width / 4) * 3);
			double x5 = rect.Left + rect.Width;
			double y1 = rect.Top;
			double y2 = rect.Top + (rect.Height / 2);
			double y3 = rect.Top + rect.Height;

			StreamGeometry streamGeometry = new StreamGeometry();
			using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
			{
				streamGeometryContext.BeginFigure(new Point(x1, y1), false, false);
				streamGeometryContext.ArcTo(new Point(x2, y2), size, 0, false, SweepDirection.Counterclockwise, true, true);
				streamGeometryContext.ArcTo(new Point(x3, y3), size, 0, false, SweepDirection.Clockwise, true, true);
				streamGeometryContext.ArcTo(new Point(x4, y2), size, 0, false, SweepDirection.Clockwise, true, true);
				streamGeometryContext.ArcTo(new Point(x5, y1), size, 0, false, SweepDirection.Counterclockwise, true, true);
			}

			drawingContext.DrawGeometry(null, pen, streamGeometry);
		}
	}
}
