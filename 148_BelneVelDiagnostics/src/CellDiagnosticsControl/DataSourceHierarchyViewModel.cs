/*
 * Builds a tree of DataSourceNode objects from a flat list of data source descriptions and tracks
 * which node is selected. DataSourceTreeVM copies the descriptions. On the first read of
 * ChildNodes it makes each description with an empty Group a root. It then hangs each grouped
 * description under the first existing node that IsParentOf it, repeating until no more can be
 * placed. Leftovers become extra roots, and every level is sorted by display name. Each node holds
 * a callback into the tree, so a node that becomes selected sets SelectedTreeItem, which raises
 * PropertyChanged and then SelectedItemChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

using JetBrains.Annotations;

using BelneVel.Controls.TreeList;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diagnostics.DiagnosticsMonitor;

namespace BelneVel.Diagnostics.CellDiagnosticsControl
{
   public class DataSourceNode : ITreeModel, INotifyPropertyChanged
   {
      /// <summary>
      /// The notifier is called whenever IsSelected turns true, so it must be non-null for any node
      /// that can be selected; the tree passes its OnSelectedTreeItemChanged here.
      /// </summary>
      public DataSourceNode(DataSourceNode parentNode, IDataSourceDescription wrappedObject, Action<DataSourceNode> notifier)
      {
         WrappedModuleDiagnosticsVM = wrappedObject;
         notifySelectionChanged = notifier;
         ParentNode = parentNode;
         ChildNodes = new List<DataSourceNode>();
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public List<DataSourceNode> ChildNodes { get; private set; }

      /// <summary>
      /// Starts as green. The setter raises nothing when the color is unchanged, so repeated
      /// SetNodeColorUpwards calls with the same color stay silent.
      /// </summary>
      public Color DisplayColor
      {
         get => displayColor;
         set
         {
            if (DisplayColor == value)
            {
               return;
            }
            displayColor = value;
            FirePropertyChanged("DisplayColor");
         }
      }

      /// <summary>
      /// Null when no description is wrapped; ToString returns this value too.
      /// </summary>
      public string DisplayName => WrappedModuleDiagnosticsVM?.DisplayName;

      public bool IsExpanded
      {
         get => isExpanded;

         set
         {
            if (value != isExpanded)
            {
               isExpanded = value;
               FirePropertyChanged("IsExpanded");
            }
         }
      }

      public bool IsSelected
      {
         get => isSelected;

         set
         {
            if (value != isSelected)
            {
               isSelected = value;
               FirePropertyChanged("IsSelected");
            }
         }
      }

      public string Name => WrappedModuleDiagnosticsVM?.Name;

      public IDataSourceDescription WrappedModuleDiagnosticsVM { get; private set; }

      protected DataSourceNode ParentNode { get; private set; }

      public void AddChild(DataSourceNode node)
      {
         if (node == null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("node");
         }
         ChildNodes.Add(node);
      }

      public void AddChildRange(List<DataSourceNode> nodes)
      {
         if (nodes == null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("nodes");
         }

         foreach (var item in nodes)
         {
            ChildNodes.Add(item);
         }
      }

      /// <summary>
      /// Expands this node and at most ten ancestors above it. The counter ends the climb after ten
      /// parents even when the chain goes higher, whereas SetNodeColorUpwards walks all the way to
      /// the root.
      /// </summary>
      public void ExpandBranchUpwards()
      {
         IsExpanded = true;
         var parent = ParentNode;

         for (int counter = 10; parent != null && counter != 0; parent = parent.ParentNode)
         {
            counter--;
            parent.IsExpanded = true;
         }
      }

      /// <summary>
      /// Both this and HasChildren ignore the parent argument and answer for this node's own
      /// ChildNodes.
      /// </summary>
      public IEnumerable GetChildren(object parent)
      {
         foreach (var child in ChildNodes)
         {
            yield return child;
         }
      }

      public bool HasChildren(object parent)
      {
         return ChildNodes.Count > 0;
      }

      /// <summary>
      /// Gives this node and every ancestor up to the root the same color, with no depth limit.
      /// </summary>
      public void SetNodeColorUpwards(Color color)
      {
         DisplayColor = color;

         for (var item = ParentNode; item != null; item = item.ParentNode)
         {
            item.DisplayColor = color;
         }
      }

      public override string ToString()
      {
         return DisplayName;
      }

      /// <summary>
      /// Deselecting a node does not clear the tree's SelectedTreeItem, because only a change to
      /// true is passed on.
      /// </summary>
      protected virtual void FirePropertyChanged(string propertyName)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
         // Only selection is reported. The tree's handler then makes this node its
         // SelectedTreeItem.
         if (propertyName == "IsSelected" && IsSelected)
         {
            notifySelectionChanged(this);
         }
      }

      private readonly Action<DataSourceNode> notifySelectionChanged;

      private bool isExpanded;

      private bool isSelected;

      private Color displayColor = Colors.Green;
   }

   public class DataSourceTreeVM : INotifyPropertyChanged
   {
      public delegate void SelectedTreeItemChangedEventHandler(object sender, DataSourceNode node);

      /// <summary>
      /// Enumerates sourceList once into its own list, so a null source gives an empty tree; the
      /// tree itself is not built until ChildNodes is read.
      /// </summary>
      public DataSourceTreeVM(IEnumerable<ModuleDiagnosticsViewModel> sourceList)
      {
         this.treeItemsList = new List<IDataSourceDescription>();
         if (sourceList != null)
         {
            foreach (var module in sourceList)
            {
               this.treeItemsList.Add(module);
            }
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public event SelectedTreeItemChangedEventHandler SelectedItemChanged;

      /// <summary>
      /// Built from treeItemsList on the first read and then cached, so every later read returns
      /// the same list of root nodes.
      /// </summary>
      public List<DataSourceNode> ChildNodes
      {
         get
         {
            if (childNodes == null)
            {
               childNodes = CreateTreeList(this.treeItemsList);
            }
            return childNodes;
         }
      }

      /// <summary>
      /// Setting the node already stored, compared with Equals, raises nothing; otherwise
      /// PropertyChanged is raised before SelectedItemChanged.
      /// </summary>
      public DataSourceNode SelectedTreeItem
      {
         get => selectedTreeItem;
         set
         {
            if (Equals(SelectedTreeItem, value))
            {
               return;
            }
            selectedTreeItem = value;
            this.FirePropertyChanged("SelectedTreeItem");
            FireSelectedItemChanged(SelectedTreeItem);
         }
      }

      /// <summary>
      /// Searches each root depth-first and returns the first node whose description Path equals
      /// pathName, or null. Reading ChildNodes here builds the tree if it has not been built yet.
      /// </summary>
      public DataSourceNode GetNodeByPathName(String pathName)
      {
         foreach (var node in ChildNodes)
         {
            var result = FindNodeByPathNameRekursive(node, pathName);
            if (result != null)
            {
               return result;
            }
         }
         return null;
      }

      internal List<DataSourceNode> CreateTreeList([NotNull] IEnumerable<IDataSourceDescription> flatList)
      {
         if (flatList == null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("flatList");
         }

         var list = new List<IDataSourceDescription>(flatList);

         // Items with a null or empty Group are roots; all others must find a parent through
         // IsParentOf.
         var rootList = list.Where(x => String.IsNullOrEmpty(x.Group)).ToList();
         var childlist = list.Where(x => !String.IsNullOrEmpty(x.Group)).ToList();

         var parentRootList = new List<DataSourceNode>();
         foreach (var item in rootList)
         {
            parentRootList.Add(new DataSourceNode(null, item, OnSelectedTreeItemChanged));
         }

         // CreateRelations attaches what it can, sets each placed entry of childlist to null and
         // returns how many are still unplaced. The next line drops the nulls, so only unplaced
         // items remain.
         var oldChildCount = CreateRelations(childlist, parentRootList);
         childlist = childlist.Where(child => child != null).ToList();
         if (oldChildCount > 0)
         {
            var newRootList = new List<IDataSourceDescription>();
            var operationWrongChildlist = new List<IDataSourceDescription>();
            // For each unplaced item, if another unplaced item IsParentOf it, it is kept for a
            // second pass; otherwise it becomes a root of its own. Example: P with Group "Z",
            // where no Z exists, and Q with Group "P". P becomes a root, Q waits and is then
            // placed under P.
            foreach (var r in childlist)
            {
               bool found = false;
               foreach (var p in childlist)
               {
                  if (!found && r != p && p.IsParentOf(r))
                  {
                     found = true;
                     operationWrongChildlist.Add(r);
                  }
               }
               if (!found)
               {
                  newRootList.Add(r);
               }
            }
            foreach (var newRootElement in newRootList)
            {
               parentRootList.Add(new DataSourceNode(null, newRootElement, OnSelectedTreeItemChanged));
            }
            // Whatever still has no parent after the second pass is logged as a warning and added
            // as a root, so every description ends up somewhere in the tree.
            if (this.CreateRelations(operationWrongChildlist, parentRootList) > 0)
            {
               foreach (var wrongChild in operationWrongChildlist.Where(child => child != null).ToList())
               {
                  var errorNode = new DataSourceNode(null, wrongChild, OnSelectedTreeItemChanged);
                  DebugLogger.WriteWarning("Diagnosticsmonitor", String.Format("DiagnosticsMonitor: Could not find relation of element: {0}.", errorNode), 1);
                  parentRootList.Add(errorNode);
               }
            }
         }

         // Roots are sorted first, and then every child list is sorted recursively with the same
         // display name comparer.
         parentRootList.Sort(displayNameComparer);
         foreach (DataSourceNode child in parentRootList)
         {
            SortChildren(child);
         }
         return parentRootList;
      }

      protected virtual void FirePropertyChanged(string propertyName)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

      protected virtual void FireSelectedItemChanged(DataSourceNode selectedNode)
      {
         SelectedItemChanged?.Invoke(this, selectedNode);
      }

      /// <summary>
      /// Depth-first, and each node is tested before its descendants, so the first match wins.
      /// Example: root A with AB below it; a child with Group ABC passes the prefix test against A
      /// first and is attached to A.
      /// </summary>
      private static DataSourceNode GetParentOf(IDataSourceDescription child, IEnumerable<DataSourceNode> parentRootNodes)
      {
         foreach (DataSourceNode parentRootNode in parentRootNodes)
         {
            if (parentRootNode.WrappedModuleDiagnosticsVM.IsParentOf(child))
            {
               return parentRootNode;
            }

            var parent = GetParentOf(child, parentRootNode.ChildNodes);
            if (parent != null)
            {
               return parent;
            }
         }
         return null;
      }

      /// <summary>
      /// Makes passes over childlist, attaching each entry whose parent is already in the tree and
      /// nulling it, until a pass leaves as many unplaced as the one before; that count is
      /// returned. Example: root A, list [C with Group B, B with Group A]. Pass 1 places B and
      /// leaves C (1). Pass 2 places C (0). Pass 3 finds 0 again and stops, returning 0.
      /// </summary>
      private int CreateRelations([NotNull] List<IDataSourceDescription> childlist, [NotNull] List<DataSourceNode> parentRootNodes)
      {
         if (childlist == null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("childlist");
         }

         if (parentRootNodes == null)
         {
            // ReSharper disable once LocalizableElement
            throw new ArgumentNullException("parentRootNodes");
         }

         int oldChildCount;
         int currChildCount = 0;
         do
         {
            oldChildCount = currChildCount;
            currChildCount = 0;
            for (int c = 0; c < childlist.Count; c++)
            {
               if (childlist[c] != null)
               {
                  var parent = GetParentOf(childlist[c], parentRootNodes);
                  if (parent != null)
                  {
                     // then we found parent -> add child to parent
                     parent.AddChild(new DataSourceNode(parent, childlist[c], OnSelectedTreeItemChanged));
                     childlist[c] = null;
                  }
                  else
                  {
                     // no parent found keep child in list for next turn
                     currChildCount++;
                  }
               }
            }
         }
         while (oldChildCount != currChildCount);

         return currChildCount;
      }

      /// <summary>
      /// Compares Path with ==, so the match is exact and case-sensitive.
      /// </summary>
      private DataSourceNode FindNodeByPathNameRekursive(DataSourceNode child, String pathName)
      {
         if (child.WrappedModuleDiagnosticsVM.Path == pathName)
         {
            return child;
         }

         if (child.HasChildren(child))
         {
            foreach (var nestedchild in child.ChildNodes)
            {
               var result = FindNodeByPathNameRekursive(nestedchild, pathName);
               if (result != null)
               {
                  return result;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Given to every node the tree creates, so selecting any node goes through the
      /// SelectedTreeItem setter.
      /// </summary>
      private void OnSelectedTreeItemChanged(DataSourceNode node)
      {
         SelectedTreeItem = node;
      }

      private void SortChildren(DataSourceNode node)
      {
         if (node.HasChildren(null))
         {
            node.ChildNodes.Sort(displayNameComparer);
            foreach (DataSourceNode child in node.ChildNodes)
            {
               SortChildren(child);
            }
         }
      }

      private readonly List<IDataSourceDescription> treeItemsList;
      private List<DataSourceNode> childNodes;

      private DataSourceNode selectedTreeItem;

      private readonly DataSourceNodeDisplayNameComparer displayNameComparer = new DataSourceNodeDisplayNameComparer();
   }
}
