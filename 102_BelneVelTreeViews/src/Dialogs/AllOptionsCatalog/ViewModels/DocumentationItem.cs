/*
 * Holds one exportable documentation entry: its display name, its icon and the document node that
 * performs the export.
 */
using System.Windows.Media;
using BelneVel.TreeViews.Nodes.AllOptionsCatalog;

namespace BelneVel.TreeViews.Dialogs.AllOptionsCatalog.ViewModels
{
  public class DocumentationItem
  {
    public string DisplayName { get; set; }
    public ImageSource Icon { get; set; }
    internal DocumentNode DocumentNode { get; set; }
  }
}
