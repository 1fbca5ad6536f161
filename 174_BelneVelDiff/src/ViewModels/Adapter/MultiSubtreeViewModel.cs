/*
 * Base for group nodes that take their content as separate subtrees split off a shared comparison
 * tree. The constructor calls the abstract RemoveChildTrees, which runs before the derived
 * constructor body, and keeps its result in SubTrees. Change and selection state come from child
 * view models when any exist, and otherwise from the subtrees themselves; with neither having
 * changes, the selection is simply stored and read back.
 */
namespace BelneVel.Diff.ViewModels.Adapter
{
	using System.Collections.Generic;
	using System.Linq;
	using BelneVel.Diff.DataContracts;

	public abstract class MultiSubtreeViewModel : TreeModelBase
	{
		#region Fields
		/// <summary>
		/// Kept only to be handed to RemoveChildTrees during construction.
		/// </summary>
		private readonly ComparisonTree comparisonTree;
		/// <summary>
		/// Holds the selection only while neither children nor subtrees have changes.
		/// </summary>
		private bool? isActualObjectSelected;
		#endregion

		#region Constructors
		protected MultiSubtreeViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
			: base(parent)
		{
			this.comparisonTree = comparisonTree;
			this.RemoveChildTrees();
		}
		#endregion

		#region Properties
		public override object ActualValue
		{
			get { return string.Empty; }
		}

		public override bool ChildrenHaveChanges
		{
			get
			{
				// Created children take precedence; subtrees decide only when no child view model
				// exists.
				if (this.Children.Count > 0)
				{
					return this.Children.Any(c => c.HasChanges);
				}
				else
				{
					return this.SubTrees.Any(x => x.HasChanges);
				}
			}
		}

		public override bool HasChanges
		{
			get
			{
				if (this.Children.Count > 0)
				{
					return this.Children.Any(c => c.HasChanges);
				}
				else
				{
					return this.SubTrees.Any(x => x.HasChanges);
				}
			}
		}

		protected IList<ComparisonTree> SubTrees { get; set; }
		#endregion

		#region Public methods
		public override bool HasChildren()
		{
			return this.Children.Any() || this.SubTrees.Any();
		}
		#endregion

		#region Protected methods
		protected override void ApplyIsActualObjectSelected(bool? value)
		{
			// With nothing changed there is nothing to push the value into, so it is kept locally
			// for GetIsActualObjectSelected.
			if (this.SubTrees.Count(c => c.HasChanges) > 0 || this.Children.Count(c => c.HasChanges) > 0)
			{
				this.ApplyIsActualObjectSelectedToChildren(value);
				this.ApplyIsActualObjectSelectedToSubtrees(value);
			}
			else
			{
				this.isActualObjectSelected = value;
			}
		}

		protected virtual void ApplyIsActualObjectSelectedToChildren(bool? value)
		{
			foreach (var child in this.Children)
			{
				child.IsActualObjectSelected = value;
			}
		}

		protected virtual void ApplyIsActualObjectSelectedToSubtrees(bool? value)
		{
			foreach (var subTree in this.SubTrees)
			{
				subTree.IsActualObjectSelected = value;
			}
		}

		/// <summary>
		/// An empty list gives 0; otherwise the count comes from the first subtree's root by
		/// walking up to its machine.
		/// </summary>
		protected int GetAxisCount(IList<ComparisonTree> subTrees)
		{
			if (subTrees.Count == 0)
				return 0;
			return this.GetAxisCount(subTrees[0].Root);
		}

		protected virtual bool? GetChildrenIsActualObjectSelected()
		{
			var firstchild = this.Children.FirstOrDefault(c => c.HasChanges);
			if (firstchild == null)
			{
				return true;
			}
			var result = firstchild.IsActualObjectSelected;
			foreach (var child in this.Children.Where(c => c.HasChanges))
			{
				if (result != child.IsActualObjectSelected)
				{
					result = null;
					break;
				}
			}
			return result;
		}

		protected override bool? GetIsActualObjectSelected()
		{
			// With changed children, both children and subtrees must agree on the same non-null
			// value, else null. Example: children all true and no changed subtrees, which report
			// true, gives true.
			if (this.Children.Count(c => c.HasChanges) > 0)
			{
				var childrenIsActualObjectSelected = this.GetChildrenIsActualObjectSelected();
				if (childrenIsActualObjectSelected != null)
				{
					var subTreesIsActualObjectSelected = this.GetSubTreesIsActualObjectSelected();
					if (subTreesIsActualObjectSelected != null && subTreesIsActualObjectSelected == childrenIsActualObjectSelected)
					{
						return childrenIsActualObjectSelected.Value;
					}
				}
			}
			else if (this.SubTrees.Count(c => c.HasChanges) <= 0)
			{
				return this.isActualObjectSelected;
			}
			else
			{
				return this.GetSubTreesIsActualObjectSelected();
			}
			return null;
		}

		protected virtual bool? GetSubTreesIsActualObjectSelected()
		{
			var firstSubTree = this.SubTrees.FirstOrDefault(s => s.HasChanges);
			if (firstSubTree == null)
			{
				return true;
			}
			var result = firstSubTree.IsActualObjectSelected;
			foreach (var subTree in this.SubTrees.Where(s => s.HasChanges))
			{
				if (result != subTree.IsActualObjectSelected)
				{
					result = null;
					break;
				}
			}
			return result;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Walks up parent results to the nearest kinematic machine and returns its number of
		/// kinematic nodes; reaching the top without one gives 0.
		/// </summary>
		private int GetAxisCount(IComparisonResult comparisonResult)
		{
			var machine = comparisonResult.ActualObject as Atoms.KinematicMachine.IKinematicMachine;
			if (machine != null)
				return machine.KinematicNodes.Count;
			if (comparisonResult.ParentResult == null)
				return 0;
			return this.GetAxisCount(comparisonResult.ParentResult);
		}

		private void RemoveChildTrees()
		{
			this.SubTrees = this.RemoveChildTrees(this.comparisonTree).ToList();
		}

		protected abstract IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree);
		#endregion
	}
}
