/*
 * Leaf row of the diff tree that wraps a single parsed entry. It shows the current, imported and
 * result sides as text, using a side's label when it has one and its raw value otherwise. A
 * missing side is shown as "---".
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class DiffTreeDataNode : DiffTreeNode
	{
		private readonly KeyValuePair<string, ParseResult.ParseEntry> data;

		public DiffTreeDataNode(TreeNode parent, KeyValuePair<string, ParseResult.ParseEntry> data) : base(parent)
		{
			// A parent is required here, unlike DiffTreeParentNode, whose top-level instances have
			// a null parent.
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}
			
			this.data = data;
		}

		public override string CurrentValue
		{
			get
			{
                if (data.Value.Current == null)
				{
					return "---";
				}
				// The label wins when it is non-empty. With Label "On" and Value "1" the cell
				// shows "On"; with an empty label it shows "1".
				return string.IsNullOrEmpty(data.Value.Current.Label) ? data.Value.Current.Value : data.Value.Current.Label;
			}
		}

		public string DisplayName
		{
			get
			{
				// Falls back to the literal "Name" when the entry has no key label.
				return string.IsNullOrEmpty(data.Value.KeyLabel) ? "Name" : data.Value.KeyLabel;
			}
		}

		/// <summary>
		/// Sealed, so the parent's equality aggregation always reads the entry's own category.
		/// </summary>
		public sealed override EqualityType EqualityType
		{
			get
			{
				if (data.Value == null)
				{
					throw new InvalidOperationException();
				}
				
				return data.Value.EqualityType;
			}
		}

		public override string ImportedValue
		{
			get
			{
                if (data.Value.Imported == null)
				{
					return "---";
				}
				return string.IsNullOrEmpty(data.Value.Imported.Label) ? data.Value.Imported.Value : data.Value.Imported.Label;
			}
		}

		public override string ResultValue
		{
			get
			{
                if (data.Value.Result == null)
				{
					return "---";
				}
				return string.IsNullOrEmpty(data.Value.Result.Label) ? data.Value.Result.Value : data.Value.Result.Label;
			}
		}

		public override IEnumerable GetChildren(object parent)
		{
			// A leaf returns null for its children and false from HasChildren.
			return null;
		}

		public override bool HasChildren(object parent)
		{
			return false;
		}
	}
}
