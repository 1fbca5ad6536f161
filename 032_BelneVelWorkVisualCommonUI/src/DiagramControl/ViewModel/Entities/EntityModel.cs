/*
 * Base of everything drawn on the diagram canvas. Position is the centre and raises change
 * notification. ScreenX and ScreenY are computed from Position and the size, so the view learns of
 * them only through DoLayout. Width, Height, State and DescriptionText notify on each set.
 * DescriptionWidth estimates the label width from the text length.
 */
using System.Windows;
using BelneVel.WorkVisualCommonUI.Common.ViewModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// An item drawn on the diagram canvas. Position is its centre, ScreenX/ScreenY its top left corner.
    /// </summary>
    public class EntityModel : ViewModelBase
    {
        private Point position;
        private double width;
        private double height;
        private EntityStates state;
        private string descriptionText;

        public EntityModel(IViewModel parent)
            : base(parent)
        {
            // The factor starts at 1, so DescriptionWidth is not zero for non-empty text before
            // anyone sets it.
            DescriptionSizeFactor = 1d;
        }

        public object Data { get; set; }

        public bool NeedUpdate { get; set; }

        public int DescriptionSpacing { get; set; }

        public double DescriptionSizeFactor { get; set; }

        /// <summary>
        /// Where the description is drawn beside the entity.
        /// </summary>
        public DescriptionAlignmentEnum DescriptionAlignment { get; set; }

        public Point Position
        {
            get { return position; }
            set
            {
                position = value;
                FirePropertyChanged("Position");
            }
        }

        public double ScreenX
        {
            // For example, with Width 40 and Position.X 100, ScreenX is 80. Setting ScreenX to 20
            // moves Position.X to 40 and keeps the centre convention.
            get { return Position.X - (Width / 2); }
            set { Position = new Point(value + (Width / 2), Position.Y); }
        }

        public double ScreenY
        {
            get { return Position.Y - (Height / 2); }
            set { Position = new Point(Position.X, value + (Height / 2)); }
        }

        /// <summary>
        /// Neither Width nor Height raises ScreenX or ScreenY, although both depend on them, so
        /// callers use DoLayout after resizing.
        /// </summary>
        public virtual double Width
        {
            get { return width; }
            set
            {
                width = value;
                FirePropertyChanged("Width");
            }
        }

        public virtual double Height
        {
            get { return height; }
            set
            {
                height = value;
                FirePropertyChanged("Height");
            }
        }

        public EntityStates State
        {
            get { return state; }
            set
            {
                state = value;
                FirePropertyChanged("State");
            }
        }

        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                descriptionText = value;
                FirePropertyChanged("DescriptionText");
            }
        }

        /// <summary>
        /// Estimated width of the description label (about 7 pixels a character).
        /// </summary>
        public double DescriptionWidth
        {
            // For example, a five-character text at factor 1 gives 5 × 7 = 35. Null or empty text
            // gives 0.
            get { return string.IsNullOrEmpty(descriptionText) ? 0d : descriptionText.Length * 7d * DescriptionSizeFactor; }
        }

        /// <summary>
        /// Raises only the computed corner properties. Callers invoke it after moves or resizes
        /// that the Position and size setters do not report under these names.
        /// </summary>
        public virtual void DoLayout()
        {
            FirePropertyChanged("ScreenX");
            FirePropertyChanged("ScreenY");
        }
    }
}
