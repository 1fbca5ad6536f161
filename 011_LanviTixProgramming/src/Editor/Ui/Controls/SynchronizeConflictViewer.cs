/*
 * A lookless control that holds one SynchronizeConflict in a dependency property, null by default.
 * A default style keyed to this type supplies its template.
 */
using System.Windows;
using System.Windows.Controls;


namespace LanviTix.Programming.Editor.Ui.Controls
{


  public class SynchronizeConflictViewer : Control
  {


    #region dependency properties

    public static readonly DependencyProperty SynchronizeConflictProperty;

    #endregion

    #region constructor

    static SynchronizeConflictViewer()
    {
      // There is no change callback, so a new conflict value reaches the visuals only through
      // template bindings.
      SynchronizeConflictProperty = DependencyProperty.Register( "SynchronizeConflict",
                                                                typeof( SynchronizeConflict ),
                                                                typeof( SynchronizeConflictViewer ),
                                                                new PropertyMetadata( null ) );

      DefaultStyleKeyProperty.OverrideMetadata( typeof( SynchronizeConflictViewer ),
                                                new FrameworkPropertyMetadata( typeof( SynchronizeConflictViewer ) ) );
    }

    #endregion

    public SynchronizeConflict SynchronizeConflict
    {
      get { return (SynchronizeConflict)GetValue( SynchronizeConflictProperty ); }
      set { SetValue( SynchronizeConflictProperty, value ); }
    }
  }
}
