using System;
using System.Windows;
using System.Windows.Input;
using BelneVel.Common.Controls;
using BelneVel.Common.LogicalDisplays;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation
{
  /// <summary>
  /// Interaction logic for FloatingDisplayPanel.xaml
  /// </summary>
  public partial class FloatingDisplayPanel : CloseablePanel, IHasCaption
  {
    /// <summary>  
    /// Initializes a new instance of the <see cref="FloatingDisplayPanel"/> class.  
    /// </summary>  
    public FloatingDisplayPanel()
    {
      InitializeComponent();
    }

    /// <summary>  
    /// Gets or sets the title/tooltip of this <see cref="FloatingDisplayPanel"/>.  
    /// </summary>  
    public string Caption
    {
      get { return labelCaption.Content as string; }
      set
      {
        // Null is stored as an empty string, so after any set the getter returns "" rather than
        // null.
        labelCaption.Content = value == null ? String.Empty : value;
        // The label is collapsed when there is no caption, so it takes no space above the content
        // in the DockPanel.
        labelCaption.Visibility = String.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    /// <inheritdoc/>  
    public override UIElement Content
    {
      get { return contentPresenter.Content as UIElement; }
      set { contentPresenter.Content = value; }
    }

    /// <inheritdoc/>  
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      base.OnMouseLeftButtonDown(e);
      // Marked as handled after the base call, so a left click on the panel does not bubble up to
      // the elements that contain it.
      e.Handled = true;
    }
  }
}
