/*
 * A diagram view that forwards input from its XAML elements to a DiagramViewModelBaseClass read
 * from DataContext. Canvas, arrow and data-entity mouse events, key events and size changes are
 * each relayed to a matching view-model callback. Each relay passes either the position relative
 * to the sender or the DataContext of the Shape that raised the event, and does nothing while no
 * view model is attached. Most mouse handlers mark the event handled after relaying it. When the
 * DataContext changes, the items control's current size is pushed to the view model, and a loaded
 * context control is shifted away from the mouse pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using BelneVel.Controls;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.View
{
  /// <summary>
  /// Interaction logic for WorkVisualDiagram.xaml
  /// </summary>
  public partial class WorkVisualDiagram
  {
    /// <summary>
    /// Cached lookup of the element named listBox, filled on the first access to DiagramControl.
    /// </summary>
    private ItemsControl diagramControl;
    /// <summary>
    /// Written only by the ViewModel getter, which overwrites it on every read.
    /// </summary>
    private DiagramViewModelBaseClass viewModel;

    public WorkVisualDiagram()
    {
      InitializeComponent();
    }

    public ItemsControl DiagramControl
    {
      get
      {
        // FindName is repeated until it yields an ItemsControl. A failed lookup leaves the field
        // null and is retried on the next access.
        return this.diagramControl ?? (this.diagramControl = this.FindName("listBox") as ItemsControl);
      }
    }

    public DiagramViewModelBaseClass ViewModel
    {
      get
      {
        // Re-reads DataContext on every access, so callers get the current view model, or null
        // when DataContext is not a DiagramViewModelBaseClass.
        return this.viewModel = this.DataContext as DiagramViewModelBaseClass;
      }
    }

    /// <summary>
    /// Sets the model.
    /// </summary>
    /// <param name="model">The model.</param>
    public void SetModel(DiagramViewModelBaseClass model)
    {
      // Assigning DataContext is how a model gets attached, since every handler reads it back
      // through ViewModel.
      this.DataContext = model;
    }

    // Methods
    private void ArrowMouseEnter(object sender, MouseEventArgs e)
    {
      // Enter and leave events are marked handled whenever a view model exists, even when the
      // source is not a Shape.
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnMouseEnterJoint(shape.DataContext);
        }
        e.Handled = true;
      }
    }

    private void ArrowMouseLeave(object sender, MouseEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnMouseLeaveJoint(shape.DataContext);
        }
        e.Handled = true;
      }
    }

    private void ArrowPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          // Unlike the enter/leave handlers, the button handlers mark the event handled only when
          // a Shape was the source, so events from other sources keep routing.
          this.ViewModel.OnLeftMouseDownOnArrow(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void ArrowPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnLeftMouseUpOnArrow(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void ArrowPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnRightMouseDownOnArrow(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void ArrowPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnRightMouseUpOnArrow(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void CanvasMouseDown(object sender, MouseButtonEventArgs e)
    {
      // The check looks at this control's own keyboard focus, while the element that gets focused
      // is the sender. Focusing the sender lets it receive the key events on press.
      if (!this.IsKeyboardFocused)
      {
        var itemsControl = sender as ItemsControl;
        if (itemsControl != null)
        {
          itemsControl.Focus();
        }
      }
      if (this.ViewModel != null)
      {
        var position = e.GetPosition(sender as IInputElement);
        this.ViewModel.OnCanvasMouseDown(position, e);
        e.Handled = true;
      }
    }

    private void CanvasMouseMove(object sender, MouseEventArgs e)
    {
      // wird für textBox abgefragt, weil MouseMove automatische ausgelöst wird (Canvas.MouseMove), sobald die TextBox platziert wird
      if (!(e.OriginalSource is RoundedTextBlock) && this.ViewModel != null)
      {
        // Moves that pass the RoundedTextBlock check get the position relative to the sender and
        // are marked handled; the others keep routing unchanged.
        var position = e.GetPosition(sender as IInputElement);
        this.ViewModel.OnMouseMove(position, e);
        e.Handled = true;
      }
    }

    private void CanvasMouseUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var position = e.GetPosition(sender as IInputElement);
        this.ViewModel.OnCanvasMouseUp(position, e);
        e.Handled = true;
      }
    }

    private void ContextControlLoaded(object sender, RoutedEventArgs e)
    {
      var control = sender as ContextControl;
      if (control != null)
      {
        // offset position of context control, so that the mouse doesn't hover over it
        // (protect context control from pop-up-spamming while opening, as soon as the mouse is above the control)
        var mouseOnScreen = Mouse.GetPosition(this.listBox);
        // Example: with the mouse at (100, 200) relative to listBox and a Height of 50, the offset
        // is (110, 140). That places the control up and to the right of the pointer. The value
        // used is the explicit Height, not ActualHeight.
        control.RenderTransform = new TranslateTransform(mouseOnScreen.X + 10, mouseOnScreen.Y - control.Height - 10);
      }
    }

    private void DataEntityMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnDataEntityMouseDown(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void DataEntityMouseUp(object sender, MouseButtonEventArgs e)
    {
      if (this.ViewModel != null)
      {
        var shape = e.Source as Shape;
        if (shape != null)
        {
          this.ViewModel.OnDataEntityMouseUp(shape.DataContext, e);
          e.Handled = true;
        }
      }
    }

    private void ListBoxKeyDown(object sender, KeyEventArgs e)
    {
      // Key events are relayed without being marked handled, so they continue to route after the
      // view model sees them.
      if (this.ViewModel != null)
      {
        this.ViewModel.OnKeyDown(e);
      }
    }

    private void ListBoxKeyUp(object sender, KeyEventArgs e)
    {
      if (this.ViewModel != null)
      {
        this.ViewModel.OnKeyUp(e);
      }
    }

    private void ListBoxSizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (this.ViewModel != null)
      {
        // Height is passed before width, the same order used in UserControl_DataContextChanged.
        this.ViewModel.OnSizeChanged(e.NewSize.Height, e.NewSize.Width);
      }
    }

    private void RoundedTextBlockMouseEnter(object sender, MouseEventArgs e)
    {
      e.Handled = true;
    }

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (this.ViewModel != null)
      {
        // ActualHeight and ActualWidth are 0 before the first layout pass. A model attached before
        // layout therefore gets a 0×0 size until the next SizeChanged.
        this.ViewModel.OnSizeChanged(this.DiagramControl.ActualHeight, this.DiagramControl.ActualWidth);
      }
    }
  }
}
