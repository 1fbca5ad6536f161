/*
 * Paints a button in the Windows XP look. A vertical gradient fills the whole bounds, then a
 * one-pixel frame is drawn, then the base class draws text and image on top. Pressed and checked
 * share the darker gradient, while mouse-over changes only the frame color.
 */
namespace BelneVel.BrisaLio.Internal
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Syncfusion.Windows.Forms;

    using BelneVel.BrisaLio.Controls;

    /// <summary>
    /// Renderer of the Windows XP look: a light vertical gradient, darker while pressed or checked,
    /// with a highlighted frame under the mouse.
    /// </summary>
    internal class WindowsXPButtonRenderer : ButtonRenderer
    {
        public WindowsXPButtonRenderer(BrisaLioButton button)
            : base(button)
        {
        }

        public override void Render(Graphics g)
        {
            // An empty or negative size is skipped, because LinearGradientBrush throws on a
            // rectangle with no width or height.
            if (this.bounds.Width <= 0 || this.bounds.Height <= 0)
            {
                return;
            }

            var state = this.Button.State;
            var pressed = state == ButtonAdvState.Pressed || state == ButtonAdvState.Checked;
            var top = pressed ? Color.FromArgb(214, 212, 202) : Color.White;
            var bottom = pressed ? Color.FromArgb(236, 235, 230) : Color.FromArgb(214, 208, 197);
            using (var brush = new LinearGradientBrush(this.bounds, top, bottom, LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, this.bounds);
            }

            var frame = state == ButtonAdvState.MouseOver ? Color.FromArgb(248, 179, 48) : Color.FromArgb(0, 60, 116);
            using (var pen = new Pen(frame))
            {
                // Width and height are reduced by one because DrawRectangle covers width + 1
                // pixels. A 20x10 button gets a frame from (X,Y) to (X+19,Y+9), inside the bounds.
                g.DrawRectangle(pen, this.bounds.X, this.bounds.Y, this.bounds.Width - 1, this.bounds.Height - 1);
            }

            // This is drawn last so that text and image sit above the fill and the frame.
            this.DrawTextAndImage(g);
        }
    }
}
