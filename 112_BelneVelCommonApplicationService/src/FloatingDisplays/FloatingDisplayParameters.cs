using System;
using System.Windows;
using BelneVel.Common.ApplicationServices.ViewManager;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  /// <summary>
  /// Placement of a floating display: the <see cref="PositionMode"/> and the values that mode uses.
  /// A new instance is centred on the main content (<see cref="PositionMode.Aligned"/>).
  /// </summary>
  public class FloatingDisplayParameters {
    public PositionMode PositionMode { get; private set; }

    public FloatingDisplayAlignment Alignment { get; private set; }

    public Point FixedPosition { get; private set; }

    public Rect CloseToArea { get; private set; }

    public UIElement CloseToControl { get; private set; }

    public DisplaySource CloseToDisplay { get; private set; }

    public string CloseToViewName { get; private set; }

    public string CloseToViewRegionId { get; private set; }

    /// <summary>
    /// Gets whether <see cref="FixedPosition"/> or <see cref="CloseToArea"/> are screen coordinates
    /// (otherwise coordinates of the main content).
    /// </summary>
    public Boolean ScreenCoordinates { get; private set; }

    public void SetPositionAligned(FloatingDisplayAlignment alignment) {
      PositionMode = PositionMode.Aligned;
      Alignment = alignment;
    }

    public void SetPositionFixed(Point position, Boolean screenCoordinates) {
      PositionMode = PositionMode.Fixed;
      FixedPosition = position;
      ScreenCoordinates = screenCoordinates;
    }

    public void SetPositionCloseToArea(Rect area, Boolean screenCoordinates) {
      PositionMode = PositionMode.CloseToArea;
      CloseToArea = area;
      ScreenCoordinates = screenCoordinates;
    }

    public void SetPositionCloseToDisplay(DisplaySource display) {
      if (display == null) {
        throw new ArgumentNullException("display");
      }
      PositionMode = PositionMode.CloseToDisplay;
      CloseToDisplay = display;
    }

    public void SetPositionCloseToViewRegion(String viewName, String viewRegionId) {
      if (String.IsNullOrEmpty(viewName)) {
        throw new ArgumentNullException("viewName");
      }
      PositionMode = PositionMode.CloseToViewRegion;
      CloseToViewName = viewName;
      CloseToViewRegionId = viewRegionId;
    }
  }
}
