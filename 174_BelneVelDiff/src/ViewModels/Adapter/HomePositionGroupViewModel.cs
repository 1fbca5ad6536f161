/*
 * Groups the home positions found in several comparison sub-trees into one node whose children are
 * one HomePositionViewModel per position number. RemoveChildTrees picks the properties nodes named
 * "Nodes#HomePositions" from a tree, detaches them with every descendant set to the actual side,
 * and yields the detached trees. CreateChildren then searches SubTrees for results named
 * HomePosition1 to HomePosition6. Change state and selection are read from the children.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.DataContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Diff.ViewModels.Adapter
{
    public class HomePositionGroupViewModel : MultiSubtreeViewModel
    {
        public HomePositionGroupViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
            : base(parent,comparisonTree)
        {
        }

        #region ComparisonResultAdapterBase members

        public override object ActualObject
        {
            get { return TreeImages.HomepositionImage; }
        }

        public override bool HasChanges
        {
            get
            {
                // Uses the same test as ChildrenHaveChanges, because the group carries no change
                // of its own.
                return Children.Any(c => c.HasChanges);
            }
        }
        #region TreeModelBase members

        public override object ActualValue
        {
            get { return null; }
        }

        public override bool ChildrenHaveChanges
        {
            get
            {
                return Children.Any(c => c.HasChanges);
            }
        }

        public override string DisplayName
        {
            get { return null; }
        }

        public override string DisplayNameKey
        {
            get { return "HomePositions"; }
        }

        #endregion
        #endregion
        
        public override bool HasChildren()
        {
            return true;
        }

        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            // Numbers 1 to 6 are tried, and a number found in no sub-tree produces no child; if
            // two sub-trees each hold HomePosition3, child 3 gets both detached trees.
            for (int i = 1; i <= 6; i++)
            {
                List<ComparisonTree> entry = new List<ComparisonTree>();
                string homePositionName = string.Format("HomePosition{0}", i);
                foreach (var subTree in SubTrees)
                {
                    // Only the first match per sub-tree is taken, and detaching it changes that
                    // sub-tree, so a later pass over the same sub-trees finds nothing for that
                    // number.
                    var homePositions = subTree.FirstOrDefault(c => string.Equals(c.DisplayName, homePositionName));
                    if (homePositions != null)
                    {
                        var newTree = subTree.Remove(homePositions);
                        entry.Add(newTree);
                    }
                }
                if (entry.Count > 0)
                    yield return new HomePositionViewModel(this, entry, i);
            }
        }

        protected override bool? GetIsActualObjectSelected()
        {
            return GetChildrenIsActualObjectSelected();
        }

        protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
        {
            // ToList finishes the search before Remove changes the dictionary the search
            // enumerates; changing it mid-enumeration would throw.
            var changes = FilterList(comparisonTree).ToList();
            foreach (var change in changes)
            {
                yield return comparisonTree.Remove(change, true);
            }
        }

        public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
        {
            foreach (var change in comparisonTree)
            {
                var changeObject = change.ActualObject as IPropertiesNode;
                if((changeObject != null) && changeObject.Name.Equals("Nodes#HomePositions"))
                    yield return change;  
            }
        }
    }
}
