namespace BelneVel.Controls.ColorTextBox {
    
    
    /// <summary>
    /// Pairs an area with its brush. Both are stored as given, without null or empty-area checks,
    /// and remain settable afterwards.
    /// </summary>
    public class BackgroundInfo {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundInfo"/> class.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="brush">The brush.</param>
        public BackgroundInfo(System.Windows.Rect bounds, System.Windows.Media.Brush brush) {
            this.Rectangle = bounds;
            this.Brush = brush;
        }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        /// <value>
        /// The brush.
        /// </value>
        public System.Windows.Media.Brush Brush { get; set; }

        /// <summary>
        /// Gets or sets the rectangle.
        /// </summary>
        /// <value>
        /// The rectangle.
        /// </value>
        public System.Windows.Rect Rectangle { get; set; }
    }
}
