namespace BelneVel.WorkVisual.Trace.Config.View
{
  using System.Windows;
  
  using System.Windows.Controls;

  /// <summary>
  /// The FixedWidthColumn
  /// </summary>
  public class FixedWidthColumn : GridViewColumn
  {
    #region private members

    /// <summary>
    /// dependency property enabling fixing GridViewColumn width
    /// </summary>
    public static readonly DependencyProperty FixedWidthProperty =
        DependencyProperty.Register(
            // Property name
            "FixedWidth",

            // Property type
            typeof(double),

            // Owner type
            typeof(FixedWidthColumn),

            // Property metadata:
            // Default value has to be Double.NaN to distinguish NotSet from zero
            // PropertyChangedCallback provides implementation for fixing width of the column
            new FrameworkPropertyMetadata(
                double.NaN,
                new PropertyChangedCallback(OnFixedWidthChanged)));

    #endregion

    #region CLR WRAPPERS FIXED WIDTH

    /// <summary>
    /// gets and sets the fixed width
    /// </summary>
    public double FixedWidth
    {
      get
      {
        return (double)this.GetValue(FixedWidthProperty);
      }

      set
      {
        this.SetValue(FixedWidthProperty, value);
      }
    }

    #endregion

    #region Constructors and destructors

    /// <summary>
    /// Initializes static members of the FixedWidthColumn class.
    /// </summary>
    static FixedWidthColumn()
    {
      // Since we're overriding the Width property using metadata approach, we have to make
      // sure that CoerceValueCallback delegate is defined before the property is initialized
      // for the first time. We decided to do this in static constructor to guarantee that.
      WidthProperty.OverrideMetadata(
          typeof(FixedWidthColumn),
          new FrameworkPropertyMetadata(
              null,
              new CoerceValueCallback(OnCoerceWidth)));
    }
    #endregion

    #region callback functions

    /// <summary>
    /// Provides implementation of the property coercion callback.
    /// Its basic role is to implement width fixing capability.
    /// </summary>
    private static object OnCoerceWidth(DependencyObject o, object baseValue)
    {
      // Every Width value is replaced by FixedWidth, so header dragging or a set Width never
      // sticks. For example, with FixedWidth 120, dragging to 200 still yields 120. While
      // FixedWidth is unset, Width becomes NaN, which GridViewColumn treats as auto width.
      FixedWidthColumn column = o as FixedWidthColumn;
      // The metadata override is registered for this type, so o is a FixedWidthColumn or a
      // subclass here.
      return (column != null ? column.FixedWidth : 0);
    }

    /// <summary>
    /// OnFixedWidthChanged is called when the FixedWidth property is changed and the width have to be fixed
    /// </summary>
    private static void OnFixedWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      FixedWidthColumn column = o as FixedWidthColumn;
      if (column != null)
      {
        // This causes invocation of OnCoerceWidth when the FixedWidth is changed
        column.CoerceValue(WidthProperty);
      }
    }
    #endregion
  }
}
