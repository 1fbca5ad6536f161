namespace BelneVel.BrisaLio.Internal
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;

    using BelneVel.BrisaLio.Controls;

    /// <summary>
    /// This is the base class for button renderers.
    /// </summary>
    internal abstract class ButtonRenderer
    {
        //--------------------------------------------------------------------------------------------------------------------
        #region Fields

        private static Size defaultImageSize = new Size(15, 20);
       
        /// <summary>
        /// The bounds to draw in.
        /// </summary>
        protected Rectangle bounds;

        /// <summary>
        /// The image bounds.
        /// </summary>
        protected RectangleF imageRect;

        /// <summary>
        /// The text point.
        /// </summary>
        protected PointF textPoint;

        private BrisaLioButton button;
        /// <summary>
        /// Margins in pixels between the client edge and the image or text. Both are static, so
        /// they are shared by all renderers.
        /// </summary>
        private static int horizontalMargin = 5;
        private static int verticalMargin = 2;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the button associated with this object.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", 
            Justification = "Inheritance Gets or Sets us Indirectly")]
        protected BrisaLioButton Button
        {
            get
            {
                return button;
            }
        }

        
        #endregion Properties

        //---------------------------------------------- METHODS ----------------------------------------------------

        /// <summary>
        /// Renders the button.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        public abstract void Render(Graphics g);


        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonRenderer"/> class.
        /// </summary>
        /// <param name="button">The button.</param>
        public ButtonRenderer(BrisaLioButton button)
        {
            this.button = button;
            // The bounds are a 1x1 rectangle at the button location until SetBounds supplies the
            // real ones.
            this.bounds = new Rectangle(button.Location, new Size(1,1));
        }

       
        /// <summary>
        /// computes the images position.
        /// </summary>
        public virtual void ComputeImagePosition()
        {
            
            Rectangle clientRect = Button.ClientRectangle;

            var size = defaultImageSize;
            var marginWidth = horizontalMargin;
            var marginHeight = verticalMargin;
            var p = new PointF(horizontalMargin, verticalMargin);

            // Only a Normal-type button with an image uses the image size and the margins.
            // Otherwise the image area is the whole client rectangle with no margin.
            if (Button.Image != null && Button.ButtonType == Syncfusion.Windows.Forms.Tools.ButtonTypes.Normal)
            {
                size = Button.Image.Size; 
            }
            else
            {
                size = clientRect.Size;
                marginWidth = 0;
                marginHeight = 0;
            }

            // Half the free space, clamped to 0 so an oversized image starts at the margin.
            // Example: width 100, margin 5, image 20 gives (100-10-20)/2 = 35. Centred x is then
            // 40 and right-aligned x is 75.
            var partWidth = Math.Max(0, (clientRect.Width - (2 * marginWidth) - size.Width) / 2);
            var partHeight = Math.Max(0, (clientRect.Height - (2 * marginHeight) - size.Height) / 2);

            // Any value outside the nine cases keeps p at the margin point set above.
            switch (button.ImageAlign)
            {
                case ContentAlignment.TopLeft:
                    p = new PointF(marginWidth, marginHeight);
                    break;
                case ContentAlignment.TopCenter:
                    p = new PointF(partWidth + marginWidth, marginHeight);
                    break;
                case ContentAlignment.TopRight:
                    p = new PointF((partWidth * 2) + marginWidth, marginHeight);
                    break;
                case ContentAlignment.MiddleLeft:
                    p = new PointF(marginWidth, partHeight + marginHeight);
                    break;
                case ContentAlignment.MiddleCenter:
                    p = new PointF(partWidth + marginWidth, partHeight + marginHeight);
                    break;
                case ContentAlignment.MiddleRight:
                    p = new PointF((partWidth * 2) + marginWidth, partHeight + marginHeight);
                    break;
                case ContentAlignment.BottomLeft:
                    p = new PointF(marginWidth, (2 * partHeight) + marginHeight);
                    break;
                case ContentAlignment.BottomCenter:
                    p = new PointF(partWidth + marginWidth, (2 * partHeight) + marginHeight);
                    break;
                case ContentAlignment.BottomRight:
                    p = new PointF((partWidth * 2) + marginWidth, (2 * partHeight) + marginHeight);
                    break;
            }

          

            // The rectangle keeps the full image size, even when that is larger than the client
            // area.
            imageRect = new RectangleF(p, new SizeF(size.Width, size.Height));
        }

        /// <summary>
        /// computes the text position.
        /// </summary>
        public virtual void ComputeTextPosition()
        {
            // Measuring needs a Graphics for the button, and it is disposed right after the
            // measurement.
            Graphics g = button.CreateGraphics();
            // Cloned so the shared GenericTypographic instance is not changed.
            var format = (StringFormat)StringFormat.GenericTypographic.Clone();
            // With HotkeyPrefix.Show an '&' is measured as an underline marker rather than a
            // character. Trailing spaces count toward the width.
            format.HotkeyPrefix = HotkeyPrefix.Show;
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            // The measurement width is limited to the button width, so long text wraps and grows
            // in height.
            SizeF size = g.MeasureString(Button.Text, Button.Font, Button.Width, format);
            g.Dispose();

            Rectangle clientRect = Button.ClientRectangle;
            // On a Normal-type button with an image, adds half of the image's right edge, which
            // shifts centred text right of the image.
            // Example: width 100, margins 5, text 30, image right 25 gives (100-10-30)/2 + 12.5 =
            // 42.5, truncated to 42.
            int partWidth = (int)Math.Max(0, (clientRect.Width - 2 * horizontalMargin - size.Width) / 2 + (Button.Image != null && Button.ButtonType == Syncfusion.Windows.Forms.Tools.ButtonTypes.Normal ? imageRect.Right / 2 : 0));
            int partHeight = (int)Math.Max(0, (clientRect.Height - 2 * verticalMargin - size.Height) / 2);

            switch (button.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    this.textPoint = new Point(horizontalMargin, verticalMargin);
                    break;
                case ContentAlignment.TopCenter:
                    this.textPoint = new Point(partWidth + horizontalMargin, verticalMargin);
                    break;
                case ContentAlignment.TopRight:
                    this.textPoint = new Point((partWidth * 2) + horizontalMargin, verticalMargin);
                    break;
                case ContentAlignment.MiddleLeft:
                    this.textPoint = new Point(horizontalMargin, partHeight + verticalMargin);
                    break;
                case ContentAlignment.MiddleCenter:
                    this.textPoint = new Point(partWidth + horizontalMargin, partHeight + verticalMargin);
                    break;
                case ContentAlignment.MiddleRight:
                    this.textPoint = new Point((partWidth * 2) + horizontalMargin, partHeight + verticalMargin);
                    break;
                case ContentAlignment.BottomLeft:
                    this.textPoint = new Point(horizontalMargin, (2 * partHeight) + verticalMargin);
                    break;
                case ContentAlignment.BottomCenter:
                    this.textPoint = new Point(partWidth + horizontalMargin, (2 * partHeight) + verticalMargin);
                    break;
                case ContentAlignment.BottomRight:
                    textPoint = new Point((partWidth * 2) + horizontalMargin, (2 * partHeight) + verticalMargin);
                    break;
            }

            // On a Normal-type button with an image, text never starts left of one pixel past the
            // image, even when left-aligned. This needs imageRect to be computed first.
            if (Button.Image != null && Button.ButtonType == Syncfusion.Windows.Forms.Tools.ButtonTypes.Normal)
            {
                this.textPoint.X = Math.Max(textPoint.X, imageRect.Right + 1);
            }
        }

        /// <summary>
        /// Draws the Image.
        /// </summary>
        /// <param name="g">The <see cref="T:System.Drawing.Graphics"/> to use.</param>
        /// <param name="bounds">The bounds for drawing.</param>
        /// <param name="image">The image to draw.</param>
        protected virtual void DrawImage(Graphics g, RectangleF bounds, Image image)
        {
            var drawParams = new Syncfusion.Windows.Forms.DrawParams();
            drawParams.ControlBackColor = Button.BackColor;
            drawParams.Enabled = Button.Enabled;
            RenderingHelper.DrawImage(g, bounds, image, drawParams);
        }


        /// <summary>
        /// Draws the inverted triangle.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="pen">The pen.</param>
        protected virtual void DrawInvertedTriangle(Graphics g, RectangleF bounds, Brush brush, Pen pen)
        {
            RenderingHelper.DrawInvertedTriangle(g, bounds, brush, pen);
        }

        /// <summary>
        /// Draws the button's text and image.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        public virtual void DrawTextAndImage(Graphics g)
        {
            Syncfusion.Windows.Forms.DrawParams drawParams = new Syncfusion.Windows.Forms.DrawParams();
            drawParams.Enabled = Button.Enabled;
            drawParams.ControlBackColor = Button.BackColor;
            // Text is drawn before the image, so the image paints over any text it overlaps.
            RenderingHelper.DrawText(g, Button.Text, Button.ForeColor, Button.Font, textPoint, drawParams);

            if (Button.Image != null)
            {
                DrawImage(g, this.imageRect, Button.Image);
            }
        }

        /// <summary>
        /// Draws the triangle.
        /// </summary>
        /// <param name="g">The Graphics this method should draw in.</param>
        /// <param name="bounds">The bounds to draw in.</param>
        /// <param name="brush">The brush to use.</param>
        /// <param name="pen">The pen to use.</param>
        protected virtual void DrawTriangle(Graphics g, RectangleF bounds, Brush brush, Pen pen)
        {
             RenderingHelper.DrawTriangle(g, bounds, brush, pen);
        }

        /// <summary>
        /// refreshes the style.
        /// </summary>
        public virtual void RefreshStyle()
        {
        }

        /// <summary>
        /// Sets the bounds for this renderer.
        /// </summary>
        /// <param name="bounds">The rectangle to use.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal virtual void SetBounds(Rectangle bounds)
        {
            this.bounds = bounds;
            // The image goes first because ComputeTextPosition reads imageRect.
            this.ComputeImagePosition();
            this.ComputeTextPosition();
        }
    }
}
