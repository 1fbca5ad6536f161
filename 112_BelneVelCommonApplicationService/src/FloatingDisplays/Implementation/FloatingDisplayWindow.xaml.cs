using System.Windows;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  /// <summary>The FloatingDisplay popup window.
  /// In general multiple instances of this type are used replacing each other as "the floating display".</summary>
  public partial class FloatingDisplayWindow : Window, IPopupRoot
  {
    /// <summary>
    /// Each instance is meant to be used for one showing; after Close, a new one takes its place.
    /// </summary>
    public FloatingDisplayWindow()
    {
      InitializeComponent();
    }

    public PopupControl PopupControl
    {
      get { return popupControl; }
    }

    public void Open()
    {
      Show();
    }

    public void SetSizeAndLocation(UIElement relativeTo, Rect location)
    {
      // The location is relative to relativeTo and gets converted to screen pixels; on a display
      // scaled above 100% these may differ from the window's device-independent units.
      Point topLeft = relativeTo.PointToScreen(location.TopLeft);
      topLeft = PresentationSource.FromVisual(relativeTo).CompositionTarget.TransformFromDevice.Transform(topLeft);
      this.Left = topLeft.X;
      this.Top = topLeft.Y;
      this.Width = location.Width;
      this.Height = location.Height;
    }

    Window IPopupRoot.Owner
    {
      set { this.Owner = value; }
    }

    void IPopupRoot.Close()
    {
      this.Close();
    }
  }
}
