namespace BelneVel.Controls.ColorTextBox
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// A frame work element responsible for drawing text or shapes on to canvas.
    /// </summary>
    public class DrawingControl : FrameworkElement
    {
        /// <summary>
        /// Drawing visual.
        /// </summary>
        private readonly DrawingVisual visual;

        /// <summary>
        /// Visuals to be included in the drawing space.
        /// </summary>
        private readonly VisualCollection visuals;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingControl"/> class.
        /// </summary>
        public DrawingControl()
        {
            // All drawing goes through this one visual, so each GetContext call replaces
            // everything drawn before.
            this.visual = new DrawingVisual();

            // Passing this as parent makes the visual a child of the control. The two overrides
            // below then expose it so WPF renders it.
            this.visuals = new VisualCollection(this);
            this.visuals.Add(this.visual);
        }

        /// <summary>
        /// Gets the number of child elements.
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Always 1, since only the single drawing visual is ever added.
            get { return this.visuals.Count; }
        }

        /// <summary>
        /// Used to get a drawing context.
        /// </summary>
        /// <returns>Drawing instance for this control.</returns>
        public DrawingContext GetContext()
        {
            // Nothing appears until the caller closes or disposes the returned context.
            return this.visual.RenderOpen();
        }

        /// <summary>
        /// Gets the visual child at the specified index.
        /// </summary>
        /// <remarks>
        /// <para><b>Notes to Inheritors:</b> <see cref="FrameworkElement"/> implements only the minimum needed for a parent element to contain a collection of child visual elements.</para>
        /// </remarks>
        /// <param name="index">Visual index.</param>
        /// <returns>A visual instance.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If index is less than 0 or greater than or equal to <see cref="VisualChildrenCount"/>.</exception>
        protected override Visual GetVisualChild(int index)
        {
            // Index 0 is the only valid value here.
            if (index < 0 || index >= this.visuals.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return this.visuals[index];
        }
    }
}
