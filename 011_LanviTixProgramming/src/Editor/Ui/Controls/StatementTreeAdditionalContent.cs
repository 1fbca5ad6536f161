/*
 * A lookless control that carries a single AdditionalContentsModel dependency property, null by
 * default. Its appearance comes from a default style keyed to this type, and the template reads
 * the model through bindings.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Nodes;

namespace LanviTix.Programming.Editor.Ui.Controls
{
  public class StatementTreeAdditionalContent : Control
  {
    #region dependency properties

    public static readonly DependencyProperty AdditionalContentsProperty;

    #endregion

    #region constructor

    static StatementTreeAdditionalContent()
    {
      AdditionalContentsProperty = DependencyProperty.Register( "AdditionalContents",
                                                                typeof( AdditionalContentsModel ),
                                                                typeof( StatementTreeAdditionalContent ),
                                                                new PropertyMetadata( null ) );

      // Overriding DefaultStyleKey makes WPF look up a style keyed by this type; without a
      // matching style, the control has no template and draws nothing.
      DefaultStyleKeyProperty.OverrideMetadata( typeof( StatementTreeAdditionalContent ),
                                                new FrameworkPropertyMetadata( typeof( StatementTreeAdditionalContent ) ) );
    }

    #endregion

    #region properties

    public AdditionalContentsModel AdditionalContents
    {
      get { return (AdditionalContentsModel)GetValue( AdditionalContentsProperty ); }
      set { SetValue( AdditionalContentsProperty, value ); }
    }

    #endregion
  }
}
