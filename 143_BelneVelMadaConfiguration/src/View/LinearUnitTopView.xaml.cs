/*
 * Draws a top view of a linear unit as a set of images whose transforms are driven by dependency
 * properties. Every property except AnimationsEnabled has a change callback. The position,
 * carriage-turn, rack and robot-rotation callbacks either write the new value straight into an
 * image transform or, when AnimationsEnabled is true, put it into the key frames of a storyboard
 * resource and start that storyboard. The remaining callbacks switch image visibility, rotate the
 * whole container or start a one-off storyboard. Storyboards are fetched from resources on first
 * use and cached, and every transform accessor relies on each image's RenderTransform being a
 * TransformGroup with a fixed child order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace BelneVel.MadaConfiguration.View
{
  public partial class LinearUnitTopView : UserControl
  {
    /// <summary>
    /// Read only at the moment another property changes: true makes the callbacks start
    /// storyboards, false sets transforms at once. It has no callback, so toggling it alone moves
    /// nothing.
    /// </summary>
    public static readonly DependencyProperty AnimationsEnabledProperty = DependencyProperty.Register("AnimationsEnabled", 
                                                                                 typeof(bool),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(false));
    public static readonly DependencyProperty RackSwitchedProperty = DependencyProperty.Register("RackSwitched", 
                                                                                 typeof(bool),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(false, OnRackSwitchedChanged));
    public static readonly DependencyProperty CarriageRotatedProperty = DependencyProperty.Register("CarriageRotated", 
                                                                                 typeof(bool),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(false, OnCarriageRotatedChanged));
    public static readonly DependencyProperty RobotRotationProperty = DependencyProperty.Register("RobotRotation", 
                                                                                 typeof(int),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(0, OnRobotRotationChanged));
    /// <summary>
    /// WPF does not run the change callback for a default value, so no offset is computed from this
    /// default until the value actually changes. Values outside -1..1 are stored as set and are
    /// only clamped when turned into an offset.
    /// </summary>
    public static readonly DependencyProperty CarriagePositionProperty = DependencyProperty.Register("CarriagePosition", 
                                                                                 typeof(double),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(0.5277108433734940, OnCarriagePositionChanged));
    public static readonly DependencyProperty EasterProperty = DependencyProperty.Register("Easter", 
                                                                                 typeof(bool),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(false, OnEasterChanged));
    public static readonly DependencyProperty DisplayRobotProperty = DependencyProperty.Register("DisplayRobot", 
                                                                                 typeof(bool),
                                                                                 typeof(LinearUnitTopView), 
                                                                                 new PropertyMetadata(true, OnDisplayRobotChanged));
    public static readonly DependencyProperty PerspectiveProperty = DependencyProperty.Register("Perspective",
                                                                                typeof(ViewPerspective),
                                                                                typeof(LinearUnitTopView),
                                                                                new PropertyMetadata(ViewPerspective.Perspective1, OnPerspectiveChanged));
    public static readonly DependencyProperty SupportsCarriageRotationProperty = DependencyProperty.Register("SupportsCarriageRotation",
                                                                                typeof(bool),
                                                                                typeof(LinearUnitTopView),
                                                                                new PropertyMetadata(true, OnSupportsCarriageRotationChanged));

    /// <summary>
    /// Caches for the storyboard resources, filled lazily by the properties below so that
    /// FindResource runs once per storyboard.
    /// </summary>
    private Storyboard carriagePositionStoryboard;
    private Storyboard carriageTurnedStoryboard;
    private Storyboard rackSwitchedStoryboard;
    private Storyboard rotateRobotStoryboard;

    public LinearUnitTopView()
    {
      InitializeComponent();
    }

    public bool SupportsCarriageRotation
    {
      get { return (bool)GetValue(SupportsCarriageRotationProperty); }
      set { SetValue(SupportsCarriageRotationProperty, value); }
    }

    public bool AnimationsEnabled
    {
      get { return (bool)GetValue(AnimationsEnabledProperty); }
      set { SetValue(AnimationsEnabledProperty, value); }
    }

    public double CarriagePosition
    {
      get { return (double)GetValue(CarriagePositionProperty); }
      set { SetValue(CarriagePositionProperty, value); }
    }
    
    public bool CarriageRotated
    {
      get { return (bool)GetValue(CarriageRotatedProperty); }
      set { SetValue(CarriageRotatedProperty, value); }
    }

    public bool DisplayRobot
    {
      get { return (bool)GetValue(DisplayRobotProperty); }
      set { SetValue(DisplayRobotProperty, value); }
    }

    public bool Easter
    {
      get { return (bool)GetValue(EasterProperty); }
      set { SetValue(EasterProperty, value); }
    }

    public ViewPerspective Perspective
    {
      get { return (ViewPerspective)GetValue(PerspectiveProperty); }
      set { SetValue(PerspectiveProperty, value); }
    }

    public bool RackSwitched
    {
      get { return (bool)GetValue(RackSwitchedProperty); }
      set { SetValue(RackSwitchedProperty, value); }
    }
    
    public int RobotRotation
    {
      get { return (int)GetValue(RobotRotationProperty); }
      set { SetValue(RobotRotationProperty, value); }
    }

    /// <summary>
    /// FindResource throws if the key is missing, so a missing storyboard only shows up on the
    /// first animated change, not in the constructor.
    /// </summary>
    private Storyboard CarriagePositionStoryboard
    {
      get { return carriagePositionStoryboard ?? (carriagePositionStoryboard = (Storyboard)FindResource("carriagePositionStoryboard")); }
    }

    private Storyboard CarriageTurnedStoryboard
    {
      get { return carriageTurnedStoryboard ?? (carriageTurnedStoryboard = (Storyboard)FindResource("carriageTurnedStoryboard")); }
    }

    /// <summary>
    /// Index 2 of the container's TransformGroup must be a RotateTransform; a different transform
    /// order in the markup makes this cast throw.
    /// </summary>
    private RotateTransform ContainerRotateTransform
    {
      get { return (RotateTransform)((TransformGroup)container1.RenderTransform).Children[2]; }
    }

    /// <summary>
    /// In every image TransformGroup used here, index 3 must be the TranslateTransform, index 2 the
    /// RotateTransform and index 0 the ScaleTransform.
    /// </summary>
    private TranslateTransform CarriageImageTranslateTransform
    {
      get { return (TranslateTransform)((TransformGroup) carriageImage.RenderTransform).Children[3]; }
    }

    private TranslateTransform NoCarriageImageTranslateTransform
    {
      get { return (TranslateTransform)((TransformGroup)noCarriageImage.RenderTransform).Children[3]; }
    }

    private TranslateTransform RobotImageTranslateTransform
    {
      get { return (TranslateTransform)((TransformGroup)robotImage.RenderTransform).Children[3]; }
    }

    private TranslateTransform RackImageTranslateTransform
    {
      get { return (TranslateTransform)((TransformGroup)rackImage.RenderTransform).Children[3]; }
    }

    private TranslateTransform BasePlateImageTranslateTransform
    {
      get { return (TranslateTransform)((TransformGroup)basePlateImage.RenderTransform).Children[3]; }
    }

    private Storyboard RackSwitchedStoryboard
    {
      get { return rackSwitchedStoryboard ?? (rackSwitchedStoryboard = (Storyboard)FindResource("rackSwitchedStoryboard")); }
    }

    private RotateTransform RobotImageRotateTransform
    {
      get { return (RotateTransform)((TransformGroup)robotImage.RenderTransform).Children[2]; }
    }

    private RotateTransform BasePlateImageRotateTransform
    {
      get { return (RotateTransform)((TransformGroup)basePlateImage.RenderTransform).Children[2]; }
    }

    private ScaleTransform CarriageImageScaleTransform
    {
      get { return (ScaleTransform)((TransformGroup)carriageImage.RenderTransform).Children[0]; }
    }

    private Storyboard RotateRobotStoryboard
    {
      get { return rotateRobotStoryboard ?? (rotateRobotStoryboard = (Storyboard)FindResource("rotateRobotStoryboard")); }
    }

    /// <summary>
    /// Brings a value whose magnitude is 360 or more back into -359..359 using C#'s remainder,
    /// which keeps the sign: 370 gives 10, -370 gives -10 and 720 gives 0. Values already in range
    /// are returned unchanged.
    /// </summary>
    private static int FixRotationValue(int value)
    {
      if (value <= -360)
        return value % 360;
      if (value >= 360)
        return value % 360;
      return value;
    }

    /// <summary>
    /// Picks the form of the target angle that lies closest to the current angle, so that a
    /// rotation takes the short way round. It compares the plain distance to angle1 with the
    /// distance to its inverted twin. Example: current 10, angle1 -300 gives a distance of 310, but
    /// the inverted 60 is only 50 away, so 60 is returned. Ties keep the earlier candidate because
    /// only a strictly smaller distance wins.
    /// </summary>
    private static int GetFastestAngle(int current, int angle1)
    {
      int angle = angle1;
      int difference = current >= angle1 ? current - angle1 : angle1 - current;
      int rangle = GetInvertedAngle(angle1);
      int rdiff = current >= rangle ? current - rangle : rangle - current;
      if (rdiff < difference)
      {
        angle = rangle;
        difference = rdiff;
      }
      // Zero has no distinct inverted value, so 360 and -360 are tried as well. From current 350,
      // target 0 is 350 away but 360 is only 10 away, so 360 is returned.
      if (angle1 == 0)
      {
        rangle = 360;
        rdiff = current >= rangle ? current - rangle : rangle - current;
        if (rdiff < difference)
        {
          angle = rangle;
          difference = rdiff;
        }
        rangle = -360;
        rdiff = current >= rangle ? current - rangle : rangle - current;
        if (rdiff < difference)
        {
          angle = rangle;
        }
      }
      return angle;
    }

    /// <summary>
    /// Returns the same direction measured the other way round the circle: 90 gives -270, -90 gives
    /// 270, and 0 gives 0.
    /// </summary>
    private static int GetInvertedAngle(int value)
    {
      if (value == 0)
        return 0;
      if (value > 0)
        return -360 + value;
      return 360 + value;
    }

    private static void OnCarriagePositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Each static callback returns without doing anything when the sender is not a
      // LinearUnitTopView.
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      // Clamps only this local copy; the stored property keeps the unclamped value.
      double doubleValue = (double)e.NewValue;
      if (doubleValue < -1.0)
        doubleValue = -1.0;
      else if (doubleValue > 1.0)
        doubleValue = 1.0;
      
      // Maps -1..1 to a horizontal shift of -415..415. For example, 0.5 gives 207.5 and -1 gives
      // -415.
      double offset = 0 + 415 * doubleValue;

      // The storyboard moves carriage, robot and base plate; noCarriageImage gets a copy of the
      // carriage animation so both paths move all four images.
      if (view.AnimationsEnabled)
      {
        // The first three storyboard children must be DoubleAnimationUsingKeyFrames. Only the
        // first key frame of each one receives the new offset.
        var keyFrame0 = ((DoubleAnimationUsingKeyFrames)view.CarriagePositionStoryboard.Children[0]).KeyFrames[0];
        var keyFrame1 = ((DoubleAnimationUsingKeyFrames)view.CarriagePositionStoryboard.Children[1]).KeyFrames[0];
        var keyFrame2 = ((DoubleAnimationUsingKeyFrames)view.CarriagePositionStoryboard.Children[2]).KeyFrames[0];
        keyFrame0.Value = offset;
        keyFrame1.Value = offset;
        keyFrame2.Value = offset;
        view.CarriagePositionStoryboard.Begin(view);
        // The clone copies child 0 including the key frame just set, and it runs as a separate
        // timeline started directly on the noCarriageImage transform.
        view.NoCarriageImageTranslateTransform.BeginAnimation(TranslateTransform.XProperty,
          ((DoubleAnimationUsingKeyFrames)view.CarriagePositionStoryboard.Children[0]).Clone());
      }
      else
      {
        // Without animation, all four translates get the same offset so that the images stay
        // aligned.
        view.CarriageImageTranslateTransform.X = offset;
        view.NoCarriageImageTranslateTransform.X = offset;
        view.RobotImageTranslateTransform.X = offset;
        view.BasePlateImageTranslateTransform.X = offset;
      }
    }

    private static void OnSupportsCarriageRotationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      bool doubleValue = (bool)e.NewValue;

      // Hidden rather than Collapsed keeps the hidden image's layout space. After each change,
      // exactly one of the two images is visible.
      view.carriageImage.Visibility = doubleValue ? Visibility.Visible : Visibility.Hidden;
      view.noCarriageImage.Visibility = doubleValue ? Visibility.Hidden : Visibility.Visible;
    }

    private static void OnCarriageRotatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      bool doubleValue = (bool)e.NewValue;
      
      if (view.AnimationsEnabled)
      {
        var keyFrame = ((DoubleAnimationUsingKeyFrames)view.CarriageTurnedStoryboard.Children[0]).KeyFrames[0];
        // ScaleX 1 draws the carriage as it is and -1 mirrors it horizontally; true selects 1 and
        // false selects -1.
        keyFrame.Value = doubleValue ? 1 : -1;
        view.CarriageTurnedStoryboard.Begin(view);
      }
      else
      {
        view.CarriageImageScaleTransform.ScaleX = doubleValue ? 1 : -1;
      }
    }

    private static void OnDisplayRobotChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;
      
      bool doubleValue = (bool)e.NewValue;
      // Robot and base plate swap places, so exactly one of them is visible after each change.
      if (doubleValue)
      {
        view.robotImage.Visibility = Visibility.Visible;
        view.basePlateImage.Visibility = Visibility.Hidden;
      }
      else
      {
        view.robotImage.Visibility = Visibility.Hidden;
        view.basePlateImage.Visibility = Visibility.Visible;
      }
    }

    private static void OnEasterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      bool doubleValue = (bool)e.NewValue;
      // Only a change to true starts the storyboard; setting the property back to false does not
      // stop it.
      if (false == doubleValue)
        return;
      
      // Unlike the other storyboards, this one is looked up again on every trigger instead of
      // being cached.
      var crazyStoryboard = (Storyboard)view.FindResource("crazyStoryboard");
      crazyStoryboard.Begin(view);
    }

    private static void OnPerspectiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      var perspective = (ViewPerspective)e.NewValue;
      // Perspective2 turns the whole container by 180 degrees; any other value resets it to 0.
      view.ContainerRotateTransform.Angle = perspective == ViewPerspective.Perspective2 ? 180 : 0;
    }

    private static void OnRackSwitchedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      bool rackSwitched = (bool)e.NewValue;
      if (view.AnimationsEnabled)
      {
        var keyFrame = ((DoubleAnimationUsingKeyFrames)view.RackSwitchedStoryboard.Children[0]).KeyFrames[0];
        // Moves the rack vertically: true shifts it to +47 and false to -47.
        keyFrame.Value = rackSwitched ? 47 : -47;
        view.RackSwitchedStoryboard.Begin(view);
      }
      else
      {
        view.RackImageTranslateTransform.Y = rackSwitched ? 47 : -47;
      }
    }

    private static void OnRobotRotationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as LinearUnitTopView;
      if (view == null)
        return;

      // The current angle is read back from the robot transform and truncated to int, so any
      // fraction is dropped before the shortest path is chosen.
      int currentAngle = FixRotationValue((int)view.RobotImageRotateTransform.Angle);
      // The requested angle is normalized and its sign is flipped, so a positive RobotRotation
      // becomes a counterclockwise turn on screen, since positive RotateTransform angles turn
      // clockwise in WPF. Example: current 10 and RobotRotation 300 give -300, which
      // GetFastestAngle turns into 60.
      int value = FixRotationValue((int)e.NewValue) * -1;
      int newAngle = GetFastestAngle(currentAngle, value);
      if (view.AnimationsEnabled)
      {
        var robotAnimation = (DoubleAnimationUsingKeyFrames)view.RotateRobotStoryboard.Children[0];
        var basePlateAnimation = (DoubleAnimationUsingKeyFrames)view.RotateRobotStoryboard.Children[1];
        // Both animations get explicit start and end key frames, so robot and base plate turn
        // together from the current angle to the chosen target.
        robotAnimation.KeyFrames[0].Value = currentAngle;
        robotAnimation.KeyFrames[1].Value = newAngle;
        basePlateAnimation.KeyFrames[0].Value = currentAngle;
        basePlateAnimation.KeyFrames[1].Value = newAngle;
        view.RotateRobotStoryboard.Begin(view);
      }
      else
      {
        // The base plate takes the same angle as the robot so that the two stay aligned.
        view.RobotImageRotateTransform.Angle = newAngle;
        view.BasePlateImageRotateTransform.Angle = newAngle;
      }
    }

    /// <summary>
    /// Converts the click's x position over dragImage into -1..1: left edge -1, centre 0, right
    /// edge 1. Both branches compute (x - center) / center. For example, width 200 and x 50 give
    /// (100 - 50) / -100 = -0.5. Setting CarriagePosition runs OnCarriagePositionChanged, which
    /// clamps the value and moves the images.
    /// </summary>
    private void OnDragImageMouseUp(object sender, MouseButtonEventArgs e)
    {
      double center = dragImage.ActualWidth/2;
      double mousePosition = e.GetPosition(dragImage).X;
      if (mousePosition < center)
      {
        CarriagePosition = (center - mousePosition) / (-center);
      }
      else
      {
        CarriagePosition = (mousePosition - center)/center;
      }
    }
  }
}
