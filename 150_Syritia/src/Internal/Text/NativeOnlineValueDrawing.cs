/*
 * Paints boxed text directly onto a Graphics device context with GDI calls. The constructor takes
 * the HDC, sets a transparent text background and selects the given font. DrawText converts the
 * colors into a COLORREF and cached brushes, then Draw clips, frames, fills and writes the text.
 * The instance owns the Graphics it is given: Dispose restores the old font, deletes the font and
 * every brush, releases the HDC and disposes the Graphics. The Graphics should not be used by
 * others meanwhile, since GDI+ forbids its calls between GetHdc and ReleaseHdc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Syritia.Text.Internal.Text;

namespace Syritia.Internal.Text
{
    internal class NativeOnlineValueDrawing : IDisposable
    {
        private Graphics graphics;
        private IntPtr hdc;
        private IntPtr fontObject;
        private IntPtr oldFontObject;
        private Dictionary<Color, IntPtr> brushes = new Dictionary<Color, IntPtr>();

        public NativeOnlineValueDrawing(Graphics graphics, Font font)
        {
            this.graphics = graphics;
            this.hdc = this.graphics.GetHdc();

            SafeNativeMethods.SetBkMode(this.hdc, (int)SafeNativeMethods.BackgroundMode.TRANSPARENT);

            this.fontObject = font.ToHfont();
            // The previous font is kept so that Dispose can select it back before the font handle
            // is deleted.
            this.oldFontObject = SafeNativeMethods.SelectObject(this.hdc, this.fontObject);
        }

        ~NativeOnlineValueDrawing()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                SafeNativeMethods.SelectObject(this.hdc, this.oldFontObject);
            }

            // GDI handles are deleted even on the finalizer path. The HDC and the Graphics are
            // only touched when disposing.
            SafeNativeMethods.DeleteObject(this.fontObject);
            foreach (var pair in this.brushes)
            {
                SafeNativeMethods.DeleteObject(pair.Value);
            }

            if (disposing)
            {
                this.graphics.ReleaseHdc(this.hdc);
                this.graphics.Dispose();
            }
        }

        public void DrawText(string text, Rectangle boundingRect, Rectangle clippingRect, Color textColor, Color frameColor, Color backColor)
        {
            int textColorRef = ColorTranslator.ToWin32(textColor);
            IntPtr frameColorObject = this.GetBrushObject(frameColor);
            IntPtr backColorObject = this.GetBrushObject(backColor);

            this.Draw(text, new SafeNativeMethods.Rect(boundingRect), new SafeNativeMethods.Rect(clippingRect), textColorRef, frameColorObject, backColorObject);
        }

        private void Draw(string text, SafeNativeMethods.Rect boundingRect, SafeNativeMethods.Rect clippingRect, int textColorRef, IntPtr frameColorObject, IntPtr backColorObject)
        {
            SafeNativeMethods.SetTextColor(this.hdc, textColorRef);

            // A clip region is made for each box. SelectClipRgn keeps its own copy, so the region
            // can be deleted once drawing ends.
            IntPtr oldRegion = SafeNativeMethods.CreateRectRgn(clippingRect.left, clippingRect.top, clippingRect.right, clippingRect.bottom);
            SafeNativeMethods.SelectClipRgn(this.hdc, oldRegion);

            // The frame is drawn again after the fill and the text so that the border lies on top
            // of both.
            SafeNativeMethods.FrameRect(this.hdc, ref boundingRect, frameColorObject);
            SafeNativeMethods.FillRect(this.hdc, ref boundingRect, backColorObject);
            SafeNativeMethods.TextOut(this.hdc, boundingRect.left, boundingRect.top, text, text.Length);
            SafeNativeMethods.FrameRect(this.hdc, ref boundingRect, frameColorObject);

            SafeNativeMethods.DeleteObject(oldRegion);
        }

        private IntPtr GetBrushObject(Color color)
        {
            IntPtr brushObject;
            // Brushes are cached per color and reused for every box until Dispose. A zero handle
            // from a failed create is tried again.
            if (!this.brushes.TryGetValue(color, out brushObject) || brushObject == IntPtr.Zero)
            {
                brushObject = SafeNativeMethods.CreateSolidBrush(ColorTranslator.ToWin32(color));
                this.brushes[color] = brushObject;
            }

            return brushObject;
        }
    }
}
