using System.Windows;
using System.Windows.Controls.Primitives;
using BelneVel.Common.Controls;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  /// <summary>
  /// Interaction logic for FloatingDisplayPopup.xaml
  /// </summary>
  public partial class FloatingDisplayPopup : Popup, IPopupRoot
  {
    /// <summary>  
    /// Initializes a new instance of the <see cref="FloatingDisplayPopup"/> class.  
    /// </summary>  
    public FloatingDisplayPopup()
    {
      InitializeComponent();
    }

    /// <inheritdoc/>  
    public Window Owner
    {
      // not implemented because this component is not a window
      set { }
    }
    /// <inheritdoc/>  
    public PopupControl PopupControl
    {
      // This is the control declared in the popup's XAML, so it already exists once
      // InitializeComponent has run.
      get { return popupControl; }
    }
    /// <inheritdoc/>  
    public void Open()
    {
      // Opening and closing only toggle IsOpen, so the same popup instance can be shown again.
      IsOpen = true;
    }
    /// <inheritdoc/>  
    public void Close()
    {
      IsOpen = false;
    }
    /// <inheritdoc/>  
    public void SetSizeAndLocation(UIElement relativeTo, Rect location)
    {
      // calulating relative position to the owner based on the container's location in the window
      Width = location.Width;
      Height = location.Height;
      // In Relative mode the offsets are measured from the top-left of relativeTo. Example:
      // location (50, 30, 200, 100) gives a 200×100 popup whose top-left is 50 to the right of and
      // 30 below that corner.
      Placement = PlacementMode.Relative;
      PlacementTarget = relativeTo;
      HorizontalOffset = location.X;
      VerticalOffset = location.Y;
    }

  }
}
