/*
 * An adorner that places an 18-pixel error icon beside an unconnected port and attaches a styled
 * tooltip carrying the given message. The icon is its only visual child, held in a
 * VisualCollection and reported through VisualChildrenCount and GetVisualChild, which WPF needs in
 * order to render children that an adorner adds itself. On each arrange the icon is placed in a
 * rectangle chosen from Position and the adorned element's rendered size, with ElementWidth and
 * ElementHeight giving that rectangle's size. The tooltip templates are looked up by key in the
 * resource dictionary passed to the constructor.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Used for showing a tool tip on an unconnected Port
    /// </summary>
    /// <seealso cref="System.Windows.Documents.Adorner" />
    public class MissingConnectionAdorner : Adorner
    {
        /// <summary>
        /// Gap used only by the Bottom position, where it is reduced by 2.
        /// </summary>
        private const int Distance = 5;
        private readonly Image image;
        private readonly VisualCollection visualChildren;
        private int elementHeight = 20;
        private int elementWidth = 20;

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingConnectionAdorner"/> class.
        /// </summary>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="adornerPositions">The required adorner position.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <param name="resources">The resources.</param>
        /// <param name="portId">The port identifier.</param>
        public MissingConnectionAdorner(UIElement adornedElement, AdornerPositions adornerPositions, string tooltip, ResourceDictionary resources, string portId)
            : base(adornedElement)
        {
            visualChildren = new VisualCollection(this);
            image = new Image
                        {
                            Source =
                                new BitmapImage(new Uri(
                                    "pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Error.ico")),
                            Width = 18,
                            Height = 18
                        };

            // The port id and message are also exposed to UI automation on the icon.
            image.SetValue(AutomationProperties.AutomationIdProperty, portId);
            image.SetValue(AutomationProperties.HelpTextProperty, tooltip);

            visualChildren.Add(image);

            // Assigned before GetToolTip, which reads its templates from Resources; in the other
            // order the template lookups would return null.
            Resources = resources;
            ToolTip = GetToolTip(tooltip);
            // Position is read at each arrange, so a later change takes effect only when the next
            // arrange pass runs.
            Position = adornerPositions;   
        }

        /// <summary>
        /// Gets or sets the height of the element.
        /// </summary>
        /// <value>
        /// The height of the element.
        /// </value>
        public int ElementHeight
        {
            get { return elementHeight; }
            set { elementHeight = value; }
        }
        
        /// <summary>
        /// Gets or sets the width of the element.
        /// </summary>
        /// <value>
        /// The width of the element.
        /// </value>
        public int ElementWidth
        {
            get { return elementWidth; }
            set { elementWidth = value; }
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public AdornerPositions Position { get; set; }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // finalSize is not used for placement; the icon is positioned relative to the adorned
            // element's render size.
            var rectangle = GetRectangle();
            image.Arrange(rectangle);
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }   

        /// <summary>
        /// Offsets are relative to the adorned element's top-left corner; e.g. for a 10x10 element,
        /// Bottom gives (-10, 13), Top (0, -20), Left (-20, 0) and Right (25, -10), each 20x20 by
        /// default.
        /// </summary>
        private Rect GetRectangle()
        {
            var size = AdornedElement.RenderSize;
            switch (Position)
            {
                case AdornerPositions.Bottom:
                    return new Rect(-size.Width, size.Height + Distance - 2, ElementWidth, ElementHeight);
                case AdornerPositions.Top:
                    return new Rect(0, -size.Height - 10, ElementWidth, ElementHeight);
                case AdornerPositions.Left:
                    return new Rect(-size.Width - 10, 0, ElementWidth, ElementHeight);
                case AdornerPositions.Right:
                    return new Rect(25, -size.Height, ElementWidth, ElementHeight);
                default:
                    // Any value other than the four handled positions throws during arrange.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private ToolTip GetToolTip(string message)
        {
            return  new ToolTip
                        {
                            Content = new ToolTipContent(message),
                            Template = Resources["toolTipTemplate"] as ControlTemplate,
                            ContentTemplate = Resources["adornerToolTipTemplate"] as DataTemplate
                        };
        }

        public class ToolTipContent
        {
            /// <summary>
            /// Each tooltip content loads its own copy of the error icon.
            /// </summary>
            private readonly ImageSource error = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Error.ico"));

            public ToolTipContent(string message)
            {
                Message = message;
            }

            public string Message { get; private set; }
            public string ToolTipHeader
            {
                // The header comes from the project's string resources, not from the dictionary
                // passed to the adorner.
                get { return BelneVel.MadaConfiguration.WorkVisual.Properties.Resources.ConnectorToolTipErrorHeader; }
            }

            public ImageSource ToolTipImage
            {
                get { return error; }
            }
        }
    }
}
