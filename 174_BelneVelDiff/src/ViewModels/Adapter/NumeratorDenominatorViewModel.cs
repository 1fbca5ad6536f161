/*
 * Shows one ratio as a leaf. From a comparison tree holding "N" and "D" results it takes each
 * one's "Value" sub-result and formats both sides as numerator/denominator, e.g. 3/7. Change state
 * and selection are delegated to the whole tree.
 */
namespace BelneVel.Diff.ViewModels.Adapter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using BelneVel.Diff.DataContracts;

	public class NumeratorDenominatorViewModel : TreeModelBase
	{
		#region Fields
		private readonly ComparisonTree result;
		private readonly IComparisonResult numeratorResultValue;
		private readonly IComparisonResult denominatorResultValue;
		#endregion

		#region Constructors
		public NumeratorDenominatorViewModel(TreeModelBase parent, string displayName, ComparisonTree result)
			: base(parent)
		{
			this.result = result;
			// First throws InvalidOperationException when "N", "D" or a "Value" sub-result is
			// missing, so the tree must contain all of them.
			IComparisonResult numeratorResult = result.First(r => object.Equals(r.DisplayName, "N"));
			this.numeratorResultValue = numeratorResult.SubResults.First(r => object.Equals(r.DisplayName, "Value"));

			IComparisonResult denominatorResult = result.First(r => object.Equals(r.DisplayName, "D"));
			this.denominatorResultValue = denominatorResult.SubResults.First(r => object.Equals(r.DisplayName, "Value"));
			this.DisplayName = displayName;
		}
		#endregion

		#region Properties
		public override bool HasChanges
		{
			get { return this.result.HasChanges; }
		}

		public override bool ChildrenHaveChanges
		{
			get { return this.result.Root.ChildrenHaveChanges; }
		}

		public override object ActualValue
		{
			// Shows the raw values, so a null part prints as empty, e.g. "/7".
			get { return string.Format("{0}/{1}", this.numeratorResultValue.ActualObject, this.denominatorResultValue.ActualObject); }
		}

		public override object CompareValue
		{
			get { return string.Format("{0}/{1}", this.numeratorResultValue.CompareObject, this.denominatorResultValue.CompareObject); }
		}
		public override string DisplayName { get; }
		#endregion

		#region Public methods
		public override bool HasChildren()
		{
			return false;
		}
		#endregion

		#region Protected methods
		protected override void ApplyIsActualObjectSelected(bool? value)
		{
			result.IsActualObjectSelected = value;
			// Both properties are read from the same tree flag, so both notifications are raised
			// after a change.
			this.FirePropertyChanged(() => this.IsActualObjectSelected);
			this.FirePropertyChanged(() => this.IsCompareObjectSelected);
		}

		protected override bool? GetIsActualObjectSelected()
		{
			return result.IsActualObjectSelected;
		}

		protected override IEnumerable<TreeModelBase> CreateChildren()
		{
			// A leaf, matching HasChildren returning false.
			yield break;
		}
		#endregion
	}
}
