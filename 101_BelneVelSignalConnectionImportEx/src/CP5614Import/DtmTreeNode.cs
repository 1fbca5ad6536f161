/*
 * Tree node carrying an import action that selects its icon, plus a child sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
  public enum ImportAction
  {
    Hold,
    Create,
    Delete
  }

  public class DtmTreeNode : TreeNode
  {
    private ImportAction importAction;

    internal ImportAction ImportAction
    {
      get
      {
        return this.importAction;
      }

      set
      {
        if (!this.importAction.Equals(value))
        {
          this.importAction = value;
          // Hold, Create and Delete map to image indices 0, 1 and 2, so the enum order must match
          // the image list.
          this.ImageIndex = (int)this.importAction;
          this.SelectedImageIndex = (int)this.importAction;
        }
      }
    }

    internal void Sort()
    {
      List<TreeNode> items = this.Nodes.Cast<TreeNode>().ToList();
      // Needs children implementing IComparable.
      items.Sort();
      this.Nodes.Clear();
      this.Nodes.AddRange(items.ToArray());
    }
  }
}
