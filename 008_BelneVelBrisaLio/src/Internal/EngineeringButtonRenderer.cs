/*
 * Paints a button as two stacked vertical-gradient bands, a top third and a bottom two thirds,
 * whose colours follow the button's state flags, then draws the text and image on top through the
 * base class. SetBounds drives the setup: the base call stores the bounds and places image and
 * text, CalcBounds splits those bounds into the two bands, and CreateDrawingObjects builds the
 * gradient brushes over exactly those bands. The brushes exist only after SetBounds has run, so
 * Render needs SetBounds to be called first, and again after a size change so the gradients fit
 * the new bands.
 */
namespace BelneVel.BrisaLio.Internal
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using BelneVel.BrisaLio.Controls;

    /// <summary>
    /// Renderer class for <see cref="EngineeringButton"/>.
    /// </summary>
    internal class EngineeringButtonRenderer : ButtonRenderer
    {
        /// <summary>
        /// The two bands share the bounds' coordinates; bottomRect starts where topRect ends.
        /// </summary>
        private RectangleF topRect;
        private RectangleF bottomRect;

        /// <summary>
        /// Each look has one brush per band: normal, pressed, inverted-pressed and mouse-over. All
        /// eight are rebuilt by CreateDrawingObjects.
        /// </summary>
        private Brush normalTopColorBrush;
        private Brush normalBottomColorBrush;

        private Brush pressedTopColorBrush;
        private Brush pressedBottomColorBrush;

        private Brush invertPressedTopColorBrush;
        private Brush invertPressedBottomColorBrush;

        private Brush mouseOverTopColorBrush;
        private Brush mouseOverBottomColorBrush;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringButtonRenderer"/> class.
        /// </summary>
        /// <param name="button">The button.</param>
        public EngineeringButtonRenderer(BrisaLioButton button)
            : base(button)
        {
        }

        private void CalcBounds(RectangleF buttonRect)
        {
            float width = buttonRect.Width;
            // The top band gets a third of the height and the bottom band the other two thirds.
            // Example: height 30 gives a top band 10 high at Top and a bottom band 20 high at Top
            // + 10.
            float height = buttonRect.Height/3;

            // Position comes from this.bounds and size from the argument; SetBounds passes
            // this.bounds, so the two agree.
            this.topRect = new RectangleF(this.bounds.Left, this.bounds.Top, width, height);
            this.bottomRect = new RectangleF(this.bounds.Left, this.bounds.Top + height, width, 2 * height);
        }

        /// <summary>
        /// Creates the drawing objects.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void CreateDrawingObjects()
        {
            // Each gradient runs top to bottom across exactly its own band, so the colours span
            // the band at any button height.
            this.normalTopColorBrush = new LinearGradientBrush(this.topRect, BrisaLioColors.NormalTopGradientStartColor, BrisaLioColors.NormalGradientEndTopColor, LinearGradientMode.Vertical);
            this.normalBottomColorBrush = new LinearGradientBrush(this.bottomRect, BrisaLioColors.NormalBottomGradientStartColor, BrisaLioColors.NormalBottomGradientEndColor, LinearGradientMode.Vertical);

            this.pressedTopColorBrush = new LinearGradientBrush(this.topRect, BrisaLioColors.PressedTopGradientStartColor, BrisaLioColors.PressedTopGradientEndColor, LinearGradientMode.Vertical);
            this.pressedBottomColorBrush = new LinearGradientBrush(this.bottomRect, BrisaLioColors.PressedBottomGradientStartColor, BrisaLioColors.PressedBottomGradientEndColor, LinearGradientMode.Vertical);

            // The inverted pressed look mirrors the pressed one: the top band takes the pressed
            // bottom colours reversed, and the bottom band the pressed top colours reversed.
            this.invertPressedTopColorBrush = new LinearGradientBrush(this.topRect, BrisaLioColors.PressedBottomGradientEndColor, BrisaLioColors.PressedBottomGradientStartColor, LinearGradientMode.Vertical);
            this.invertPressedBottomColorBrush = new LinearGradientBrush(this.bottomRect, BrisaLioColors.PressedTopGradientEndColor, BrisaLioColors.PressedTopGradientStartColor, LinearGradientMode.Vertical);

            this.mouseOverTopColorBrush = new LinearGradientBrush(this.topRect, BrisaLioColors.MouseOverGradientStartTopColor, BrisaLioColors.MouseOverGradientEndTopColor, LinearGradientMode.Vertical);
            this.mouseOverBottomColorBrush = new LinearGradientBrush(this.bottomRect, BrisaLioColors.MouseOverBottomGradientStartColor, BrisaLioColors.MouseOverBottomGradientEndColor, LinearGradientMode.Vertical);
        }
        
        /// <summary>
        /// Renders the specified g.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        public override void Render(Graphics g)
        {
            // The background is painted first, so the text and image land on top of the bands.
            this.RenderDefault(g);
            this.DrawTextAndImage(g);
        }

        /// <summary>
        /// Renders the default look.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        private void RenderDefault(Graphics g)
        {
            // The clicked flag is tested first, so it overrides the normal and inverted flags;
            // inside it, the inverted flag picks the mirrored brushes.
            if ((Button.State & UIButtonState.ButtonStateClicked) == UIButtonState.ButtonStateClicked)
            {
                if ((Button.State & UIButtonState.ButtonStateInverted) == UIButtonState.ButtonStateInverted)
                {
                    g.FillRectangle(this.invertPressedTopColorBrush, this.topRect);
                    g.FillRectangle(this.invertPressedBottomColorBrush, this.bottomRect);
                }
                else
                {
                    g.FillRectangle(this.pressedTopColorBrush, this.topRect);
                    g.FillRectangle(this.pressedBottomColorBrush, this.bottomRect);
                }
            }
            else if ((Button.State & UIButtonState.ButtonStateNormal) == UIButtonState.ButtonStateNormal)
            {
                g.FillRectangle(normalTopColorBrush, this.topRect);
                g.FillRectangle(normalBottomColorBrush, this.bottomRect);
            }
            else if ((Button.State & UIButtonState.ButtonStateInverted) == UIButtonState.ButtonStateInverted)
            {
                 // This runs only when inverted is set but neither clicked nor normal is. If none
                 // of the three flags is set, no band is filled.
                 g.FillRectangle(this.mouseOverTopColorBrush, this.topRect);
                 g.FillRectangle(this.mouseOverBottomColorBrush, this.bottomRect);
            }
        }

        /// <summary>
        /// Sets the bounds.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        internal override void SetBounds(Rectangle bounds)
        {
            // The base call must come first, because it stores the bounds that CalcBounds reads.
            base.SetBounds(bounds);
            this.CalcBounds(this.bounds);
            // The bands must exist before the brushes are built, since each gradient takes its
            // band's rectangle.
            this.CreateDrawingObjects();
        }
    }
}
