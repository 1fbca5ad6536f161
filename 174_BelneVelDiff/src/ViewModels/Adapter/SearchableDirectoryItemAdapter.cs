/*
 * Folder-like entry of a searchable list that collects child entries and shows a folder icon.
 */
using System.Collections.Generic;

using BelneVel.Diff.Properties;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SearchableDirectoryItemAdapter : SearchableListItemAdapter
  {
    public SearchableDirectoryItemAdapter(string displayName)
      : base(displayName)
    {
      Children = new List<SearchableListItemAdapter>();
    }

    public ICollection<SearchableListItemAdapter> Children { get; }

    public override object Icon
    {
      get
      {
        // The entry whose name equals the "no items found" text is a placeholder and gets no icon.
        if (string.Equals(DisplayName, Resources.SearchableListNoItemsFound))
        {
          return null;
        }

        return TreeImages.FolderImage;
      }
    }
  }
}
