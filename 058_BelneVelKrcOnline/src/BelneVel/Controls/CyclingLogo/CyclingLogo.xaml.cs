using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BelneVel.Controls.CyclingLogo
{
    /// <summary>
    /// This control animates a logo with an outer ring that will be rotated in a spinning motion, the inner part doesn't rotate
    /// </summary>
    /// <example>
    /// Example for defining the control
    /// <code language="XAML">
    /// <![CDATA[
    ///   xmlns:cyclingLogo="clr-namespace:BelneVel.Controls.CyclingLogo;assembly=BelneVel.KrcOnline"     
    ///   <cyclingLogo:CyclingLogo  VerticalAlignment="Center" HorizontalAlignment="Center" Height="80" />
    /// ]]>
    /// </code>
    /// </example>

    public partial class CyclingLogo : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The speed.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty =
            DependencyProperty.Register( "Speed", typeof( int ), typeof( CyclingLogo ),
                                        new UIPropertyMetadata( 2000 ) );

        /// <summary>
        /// The is running.
        /// </summary>
        public static readonly DependencyProperty IsRunningProperty =
            DependencyProperty.Register( "IsRunning", typeof(bool), typeof( CyclingLogo ),
                                        new PropertyMetadata( false, IsRunningChanged ) );

        #endregion

        #region Fields and Properties

        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        /// <value>
        /// The speed.
        /// </value>
        public int Speed
        {
            get { return (int) GetValue( SpeedProperty ); }
            set { SetValue( SpeedProperty, value ); }
        }

        /// <summary>
        /// The rotate transform.
        /// </summary>
        private readonly RotateTransform rotateTransform;

        /// <summary>
        /// The speed animation.
        /// </summary>
        public DoubleAnimation SpeedAnimation= new DoubleAnimation( 0, 360, new Duration( TimeSpan.FromMilliseconds( 2000 ) ));

        public bool IsRunning { get { return (bool) GetValue(IsRunningProperty);  } set { SetValue(IsRunningProperty, value);  } }
        public CyclingLogo()
        {
            InitializeComponent();
            // RepeatBehavior.Forever keeps the ring turning until StopCycling removes the
            // animation. Each turn goes from 0 to 360 degrees in Speed milliseconds (2000 by default).
            SpeedAnimation.RepeatBehavior = RepeatBehavior.Forever;
            

            // Only the outer image gets the transform, so the inner part of the logo stays still
            // while the ring turns.
            rotateTransform = new RotateTransform();
            outer.RenderTransform = rotateTransform;
            // An origin of 0.5,0.5 makes the ring spin about its own centre rather than its
            // top-left corner.
            outer.RenderTransformOrigin = new Point( 0.5, 0.5 );

            //Start cycling if loaded
            Loaded += (sender, args) => StartCycling();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the cycling.
        /// </summary>
        public void StartCycling()
        {
            // This replaces any animation already on AngleProperty, so calling it again does not
            // stack a second rotation.
            SpeedAnimation.Duration = new Duration( TimeSpan.FromMilliseconds( Speed ) );
            rotateTransform.BeginAnimation( RotateTransform.AngleProperty, SpeedAnimation );
        }

        /// <summary>
        /// Stops the cycling.
        /// </summary>
        public void StopCycling()
        {
            // BeginAnimation must run on the thread that owns the transform. Calls from any other
            // thread are queued to the dispatcher instead.
            if ( Dispatcher.CheckAccess() )
            {
                // Passing null removes the animation, and the angle falls back to its base value.
                rotateTransform.BeginAnimation( RotateTransform.AngleProperty, null );
            }
            else
            {
                Dispatcher.BeginInvoke( new Action<DependencyProperty,AnimationTimeline>( rotateTransform.BeginAnimation ), RotateTransform.AngleProperty, null );
            }
        }

        #endregion
        /// <summary>
        /// This runs only when IsRunning actually changes, so setting it to its current value
        /// neither starts nor stops anything.
        /// </summary>
        private static void IsRunningChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs )
        {
            var cyclingLogo = dependencyObject as CyclingLogo;
            if ( cyclingLogo == null )
                return;
            if ( cyclingLogo.IsRunning )
            {
                cyclingLogo.StartCycling();
            }
            else
            {
                cyclingLogo.StopCycling();
            }
        }
    }
}
