using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Merge.UI
{
  /// <summary>
  /// A template selector used to determine the appropriate change bar for
  /// a merge tree view.
  /// </summary>
  internal class MergeTypeTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Gets or sets the added template.
    /// </summary>
    /// <value>
    /// The added template.
    /// </value>
    public DataTemplate AddedTemplate { get; set; }

    /// <summary>
    /// Gets or sets the deleted template.
    /// </summary>
    /// <value>
    /// The deleted template.
    /// </value>
    public DataTemplate DeletedTemplate { get; set; }

    /// <summary>
    /// Gets or sets the equal template.
    /// </summary>
    /// <value>
    /// The equal template.
    /// </value>
    public DataTemplate EqualTemplate { get; set; }

    /// <summary>
    /// Gets or sets the not equal template.
    /// </summary>
    /// <value>
    /// The not equal template.
    /// </value>
    public DataTemplate NotEqualTemplate { get; set; }

    /// <inheritdoc />
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // A null item gets no template, so no change bar is shown.
      if (item != null)
      {
        // The item must be a boxed MergeAction, or this cast throws. A MergeAction value not
        // listed below falls through and returns null.
        MergeAction action = (MergeAction)item;

        // Each action maps to one template property. A template property left unset also returns
        // null for its action.
        if (action == MergeAction.None)
        {
          return EqualTemplate;
        }
        else if (action == MergeAction.Change)
        {
          return NotEqualTemplate;
        }
        else if (action == MergeAction.Add)
        {
          return AddedTemplate;
        }
        else if (action == MergeAction.Delete)
        {
          return DeletedTemplate;
        }
      }

      return null;
    }
  }
}
