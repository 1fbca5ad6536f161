/*
 * Holds a titled group of documentation items together with its expanded and selected flags. The
 * item list is created once and cannot be replaced, only filled.
 */
using System.Collections.Generic;

namespace BelneVel.TreeViews.Dialogs.AllOptionsCatalog.ViewModels
{
  public class DocumentationCategory
  {
    public IList<DocumentationItem> Items
    {
      get;
    } = new List<DocumentationItem>();

    public bool IsExpanded { get; set; }

    public bool IsSelected { get; set; }

    public string Title { get; set; }
  }
}
