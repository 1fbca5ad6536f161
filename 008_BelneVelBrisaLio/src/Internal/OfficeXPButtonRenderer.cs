/*
 * Paints the normal state as a plain fill in the button's back colour, and every other state as a
 * translucent highlight fill with a one-pixel frame. Text and image are drawn on top in every
 * state, and nothing is painted while the bounds have no area.
 */
namespace BelneVel.BrisaLio.Internal
{
    using System.Drawing;
    using Syncfusion.Windows.Forms;

    using BelneVel.BrisaLio.Controls;

    /// <summary>
    /// Renderer of the Office XP look: flat, filled and framed with the highlight colour under the
    /// mouse, pressed or checked.
    /// </summary>
    internal class OfficeXPButtonRenderer : ButtonRenderer
    {
        public OfficeXPButtonRenderer(BrisaLioButton button)
            : base(button)
        {
        }

        public override void Render(Graphics g)
        {
            if (this.bounds.Width <= 0 || this.bounds.Height <= 0)
            {
                return;
            }

            var state = this.Button.State;
            if (state == ButtonAdvState.Normal)
            {
                using (var brush = new SolidBrush(this.Button.BackColor))
                {
                    g.FillRectangle(brush, this.bounds);
                }
            }
            else
            {
                // Mouse-over gets alpha 70 of 255 and every other non-normal state 140, so pressed
                // or checked buttons get a stronger tint.
                var alpha = state == ButtonAdvState.MouseOver ? 70 : 140;
                using (var brush = new SolidBrush(Color.FromArgb(alpha, SystemColors.Highlight)))
                using (var pen = new Pen(ButtonOfficeXPColors.BorderColor))
                {
                    g.FillRectangle(brush, this.bounds);
                    // Width and height are reduced by one because DrawRectangle reaches one pixel
                    // past its size; a 20 by 10 button is framed from 0 to 19 and 0 to 9 relative
                    // to X and Y.
                    g.DrawRectangle(pen, this.bounds.X, this.bounds.Y, this.bounds.Width - 1, this.bounds.Height - 1);
                }
            }

            this.DrawTextAndImage(g);
        }
    }
}
