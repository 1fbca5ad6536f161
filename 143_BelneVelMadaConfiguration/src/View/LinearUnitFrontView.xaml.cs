/*
 * Draws a linear unit whose carriage position, carriage direction and view perspective follow
 * three dependency properties. Each change callback either drives a storyboard taken from the
 * control's resources, when AnimationsEnabled is true, or writes straight into the render
 * transforms of the carriage image or the container. Clicking the direction image flips the
 * perspective, and that change goes through the same callback path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelneVel.MadaConfiguration.View
{
    /// <summary>
    /// Interaction logic for LinearUnitFrontView.xaml
    /// </summary>
    public partial class LinearUnitFrontView : UserControl
    {
        #region Constants and Fields

        /// <summary>
        /// Default for CarriagePosition. WPF does not call the change callback for a default value,
        /// so the carriage keeps its XAML placement until the property is set; set explicitly, this
        /// value maps to X = 240 × 0.5277… ≈ 126.65.
        /// </summary>
        private const double CarriagePositionMiddle = 0.527710843373494;

        /// <summary>
        /// X offset of the carriage at position 0, added to every mapped position.
        /// </summary>
        private const double CarriagePositionMin = 0;

        /// <summary>
        /// Positions are clamped to the range -1 to 1 before mapping.
        /// </summary>
        private const double StoragePositionMax = 1;

        private const double StoragePositionMin = -1;

        /// <summary>
        /// Units of X per unit of position: X = CarriagePositionMin + 240 × position.
        /// </summary>
        private const double TargetPositionWidth = 240;

        /// <summary>
        /// The AnimationsEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty AnimationsEnabledProperty = DependencyProperty.Register(
            "AnimationsEnabled",
            typeof(bool),
            typeof(LinearUnitFrontView),
            new PropertyMetadata(false));

        /// <summary>
        /// The CarriageRotated dependency property.
        /// </summary>
        public static readonly DependencyProperty CarriageRotatedProperty = DependencyProperty.Register(
            "CarriageRotated",
            typeof(bool),
            typeof(LinearUnitFrontView),
            new PropertyMetadata(false, OnCarriageRotatedChanged));

        /// <summary>
        /// The CarriagePosition dependency property.
        /// </summary>
        public static readonly DependencyProperty CarriagePositionProperty = DependencyProperty.Register(
            "CarriagePosition",
            typeof(double),
            typeof(LinearUnitFrontView),
            new PropertyMetadata(CarriagePositionMiddle, OnCarriagePositionChanged));

        /// <summary>
        /// The Perspective dependency property.
        /// </summary>
        public static readonly DependencyProperty PerspectiveProperty = DependencyProperty.Register(
            "Perspective",
            typeof(ViewPerspective),
            typeof(LinearUnitFrontView),
            new PropertyMetadata(ViewPerspective.Perspective1, OnPerspectiveChanged));

        /// <summary>
        /// Storyboards are looked up in the resources on first use and kept here.
        /// </summary>
        private Storyboard carriagePositionStoryboard;

        private Storyboard carriageTurnedStoryboard;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearUnitFrontView"/> class.
        /// </summary>
        public LinearUnitFrontView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether animations are enabled.
        /// </summary>
        public bool AnimationsEnabled
        {
            get
            {
                return (bool)this.GetValue(LinearUnitFrontView.AnimationsEnabledProperty);
            }

            // Has no change callback, so switching it affects only later position or rotation
            // changes, not the current drawing.
            set
            {
                this.SetValue(LinearUnitFrontView.AnimationsEnabledProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the carriage position.
        /// </summary>
        public double CarriagePosition
        {
            get
            {
                return (double)this.GetValue(LinearUnitFrontView.CarriagePositionProperty);
            }

            set
            {
                this.SetValue(LinearUnitFrontView.CarriagePositionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the carriage is rotated.
        /// </summary>
        public bool CarriageRotated
        {
            get
            {
                return (bool)this.GetValue(LinearUnitFrontView.CarriageRotatedProperty);
            }

            set
            {
                this.SetValue(LinearUnitFrontView.CarriageRotatedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a perspective of linear unit.
        /// </summary>
        public ViewPerspective Perspective
        {
            get
            {
                return (ViewPerspective)this.GetValue(LinearUnitFrontView.PerspectiveProperty);
            }

            set
            {
                this.SetValue(LinearUnitFrontView.PerspectiveProperty, value);
            }
        }

        /// <summary>
        /// Assumes the carriage image's RenderTransform is a TransformGroup with a ScaleTransform
        /// at index 0; another XAML layout throws InvalidCastException or
        /// ArgumentOutOfRangeException.
        /// </summary>
        private ScaleTransform CarriageImageScaleTransform
        {
            get
            {
                return (ScaleTransform)((TransformGroup)this.carriageImage.RenderTransform).Children[0];
            }
        }

        private TranslateTransform CarriageImageTranslateTransform
        {
            get
            {
                // Reads the TranslateTransform at index 3 of the same group, so the XAML must keep
                // at least four children in that order.
                return (TranslateTransform)((TransformGroup)this.carriageImage.RenderTransform).Children[3];
            }
        }

        private Storyboard CarriagePositionStoryboard
        {
            get
            {
                // FindResource throws if the key is missing, so the XAML must define a storyboard
                // under this key.
                return this.carriagePositionStoryboard
                       ?? (this.carriagePositionStoryboard =
                               (Storyboard)this.FindResource("carriagePositionStoryboard"));
            }
        }

        private Storyboard CarriageTurnedStoryboard
        {
            get
            {
                return this.carriageTurnedStoryboard
                       ?? (this.carriageTurnedStoryboard =
                               (Storyboard)this.FindResource("carriageTurnedStoryboard"));
            }
        }

        private ScaleTransform ContainerScaleTransform
        {
            get
            {
                // Mirrors the whole container, not only the carriage; index 0 of its
                // TransformGroup must be a ScaleTransform.
                return (ScaleTransform)((TransformGroup)this.container1.RenderTransform).Children[0];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: 0.5 gives X = 120; 1.8 is clamped to 1 and gives 240; -3 is clamped to -1 and
        /// gives -240.
        /// </summary>
        private static void OnCarriagePositionChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var view = d as LinearUnitFrontView;
            if (view == null)
            {
                return;
            }

            var position = (double)e.NewValue;

            if (position < StoragePositionMin)
            {
                position = StoragePositionMin;
            }
            else if (position > StoragePositionMax)
            {
                position = StoragePositionMax;
            }

            // KeyFrames takes current carriage position + new position
            var targetPosition = CarriagePositionMin + (TargetPositionWidth * position);

            // With animations on, the new X is written into the first key frame of the
            // storyboard's first child before Begin, so the storyboard ends at the new position;
            // otherwise X is set at once.
            if (view.AnimationsEnabled)
            {
                ((DoubleAnimationUsingKeyFrames)view.CarriagePositionStoryboard.Children[0]).KeyFrames[0].Value =
                    targetPosition;
                view.CarriagePositionStoryboard.Begin(view);
            }
            else
            {
                view.CarriageImageTranslateTransform.X = targetPosition;
            }
        }

        private static void OnCarriageRotatedChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var view = d as LinearUnitFrontView;
            if (view == null)
            {
                return;
            }

            var carriageRotated = (bool)e.NewValue;

            // Rotated maps to ScaleX 1 and unrotated to -1, which mirrors the carriage image
            // horizontally; the animated path writes the same value into the storyboard's first
            // key frame.
            if (view.AnimationsEnabled)
            {
                ((DoubleAnimationUsingKeyFrames)view.CarriageTurnedStoryboard.Children[0]).KeyFrames[0]
                    .Value = carriageRotated ? 1 : -1;
                view.CarriageTurnedStoryboard.Begin(view);
            }
            else
            {
                view.CarriageImageScaleTransform.ScaleX = carriageRotated ? 1 : -1;
            }
        }

        private static void OnPerspectiveChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var view = d as LinearUnitFrontView;
            if (view == null)
            {
                return;
            }

            var viewPerspective = (ViewPerspective)e.NewValue;
            // Perspective2 mirrors the container with ScaleX -1 and any other value restores 1.
            // This change is never animated, whatever AnimationsEnabled is set to.
            view.ContainerScaleTransform.ScaleX = viewPerspective == ViewPerspective.Perspective2
                                                      ? -1
                                                      : 1;
        }

        private void OnDirectionImageMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Setting the property triggers OnPerspectiveChanged, which updates the container's
            // transform.
            this.Perspective = this.Perspective == ViewPerspective.Perspective1
                                   ? ViewPerspective.Perspective2
                                   : ViewPerspective.Perspective1;
        }

        #endregion
    }
}
