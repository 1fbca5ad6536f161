/*
 * Code-behind for a WPF user control that displays a LayoutedArea. It declares the Source area and
 * the size limits for area items and image items as dependency properties, so the XAML part and
 * callers can bind or style them. The constructor loads the XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BelneVel.Common.Controls;
namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// Represents an extendable text control, an extandable image control,
    /// an extendable led on a generic canvas. A strategy pattern to layout these controls
    /// via specific layout poisition.
    /// </summary>
    public partial class LayoutedAreaControl : UserControlBase
    {
        /// <summary>
        /// Registered without metadata, so Source is null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(LayoutedArea), typeof(LayoutedAreaControl));

        /// <summary>
        /// The item size limits default to extreme double values: the maximums to double.MaxValue
        /// and the minimums to double.MinValue. Each reads as that extreme until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty AreaItemMaxHeightProperty =
            DependencyProperty.Register("AreaItemMaxHeight", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty AreaItemMaxWidthProperty =
            DependencyProperty.Register("AreaItemMaxWidth", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty AreaItemMinHeightProperty =
            DependencyProperty.Register("AreaItemMinHeight", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty AreaItemMinWidthProperty =
            DependencyProperty.Register("AreaItemMinWidth", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MinValue));

        /// <summary>
        /// These are separate limits for image items, with the same double.MaxValue default as the
        /// general maximums.
        /// </summary>
        public static readonly DependencyProperty ImageItemMaxWidthProperty =
            DependencyProperty.Register("ImageItemMaxWidth", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty ImageItemMaxHeightProperty =
            DependencyProperty.Register("ImageItemMaxHeight", typeof(double), typeof(LayoutedAreaControl), new PropertyMetadata(double.MaxValue));

        /// <summary>
        /// Creates a new instance of Layouted Area Control.
        /// </summary>
        public LayoutedAreaControl()
        {
            // Loads the control's XAML and connects its named elements; it must run before the
            // control is used.
            InitializeComponent();
        }

        /// <summary>
        /// The CLR wrappers only forward to GetValue and SetValue. WPF bindings and XAML setters
        /// write the dependency property directly, so logic added to these setters would not run in
        /// those cases.
        /// </summary>
        public LayoutedArea Source
        {
            get
            {
                // The cast relies on the registered property type, which keeps anything other than
                // a LayoutedArea or null out of the property.
                return (LayoutedArea)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        public double AreaItemMaxHeight
        {
            get
            {
                // Unboxes the stored double; the registered default ensures a value is present
                // even before one is set.
                return (double)GetValue(AreaItemMaxHeightProperty);
            }
            set
            {
                SetValue(AreaItemMaxHeightProperty, value);
            }
        }

        public double AreaItemMaxWidth
        {
            get
            {
                return (double)GetValue(AreaItemMaxWidthProperty);
            }
            set
            {
                SetValue(AreaItemMaxWidthProperty, value);
            }
        }

        public double AreaItemMinHeight
        {
            get
            {
                return (double)GetValue(AreaItemMinHeightProperty);
            }
            set
            {
                SetValue(AreaItemMinHeightProperty, value);
            }
        }

        public double AreaItemMinWidth
        {
            get
            {
                return (double)GetValue(AreaItemMinWidthProperty);
            }
            set
            {
                SetValue(AreaItemMinWidthProperty, value);
            }
        }

        public double ImageItemMaxHeight
        {
            get
            {
                return (double)GetValue(ImageItemMaxHeightProperty);
            }
            set
            {
                SetValue(ImageItemMaxHeightProperty, value);
            }
        }

        public double ImageItemMaxWidth
        {
            get
            {
                return (double)GetValue(ImageItemMaxWidthProperty);
            }
            set
            {
                SetValue(ImageItemMaxWidthProperty, value);
            }
        }
    }
}
