/*
 * Grouping row of the diff tree that holds raw parse entries and turns them into child rows. The
 * constructor builds the children once through the overridable InitializeChildren. It then sets
 * this row's equality category to the highest category among those children. Subclasses override
 * InitializeChildren to split their entries into sub-groups. The base version lists each entry as
 * a data node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class DiffTreeParentNode : DiffTreeNode
	{
		/// <summary>
		/// Raw entries assigned to this row; InitializeChildren reads them to build Children.
		/// </summary>
		protected readonly IList<KeyValuePair<string, ParseResult.ParseEntry>> AllChildren;

		private bool childrenInitialized;
		private EqualityType equalityType;

		/// <summary>
		/// A null parent marks a top-level row.
		/// </summary>
		public DiffTreeParentNode([CanBeNull]TreeNode parent, string displayName, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) : base(parent)
		{
			if (displayName == null)
			{
				throw new ArgumentNullException("displayName");
			}

			if (resource == null)
			{
				throw new ArgumentNullException("resource");
			}
			
			if (allChildren == null)
			{
				throw new ArgumentNullException("allChildren");
			}

			if (xmlImportParameterSet == null)
			{
				throw new ArgumentNullException("xmlImportParameterSet");
			}
			

			// These must be set before EnsureChildrenInitialized. The subclass InitializeChildren
			// overrides read Resources, XmlImportParameterSet and AllChildren while the base
			// constructor is still running, before any subclass constructor body runs.
			Resources = resource;
			XmlImportParameterSet = xmlImportParameterSet;

			DisplayName = displayName;
			AllChildren = allChildren;
			EnsureChildrenInitialized();

			// Raised after this row's equality is known. A nested row is built while its parent is
			// still inside its own InitializeChildren.
			Parent?.FirePropertyChanged("ValuesAreEqual");
		}

		public override string CurrentValue
		{
			get { return null; }
		}

		public string DisplayName { get; private set; }

		public override EqualityType EqualityType
		{
			get
			{
				return equalityType;
			}
		}

		public override string ImportedValue
		{
			get { return null; }
		}

		public IIndexedResourceAccessor Resources
		{
			get; private set;
		}

		public override string ResultValue
		{
			get { return null; }
		}

		protected IXmlImportParameterSet XmlImportParameterSet { get; private set; }

		public override IEnumerable GetChildren(object parent)
		{
			EnsureChildrenInitialized();
			return Children;
		}

		public override bool HasChildren(object parent)
		{
			EnsureChildrenInitialized();
			return Children.Count > 0;
		}
		
		/// <summary>
		/// The constructor already calls this, so the later calls from GetChildren and HasChildren
		/// find the work done and return the same Children.
		/// </summary>
		protected void EnsureChildrenInitialized()
		{
			if (!childrenInitialized)
			{
				InitializeChildren();
				CalculateEqualityByChildren();
			}
			
			childrenInitialized = true;
		}

		protected virtual void InitializeChildren()
		{
			foreach (var child in AllChildren)
			{
				Children.Add(new DiffTreeDataNode(this, child));
			}
		}

		private void CalculateEqualityByChildren()
		{
			// Takes the highest EqualityType by enum order, starting from Untouched, so a row with
			// no children stays Untouched. Any child that is neither a data nor a parent row
			// counts as Filtered. Nested parent rows computed their own value in their
			// constructors, so it is ready here.
			var currentEquality = EqualityType.Untouched;
			
			foreach (var child in Children)
			{
				var childEquality = EqualityType.Filtered;
				if (child is DiffTreeDataNode diffTreeDataNode)
				{
					childEquality = diffTreeDataNode.EqualityType;
				}
				else if (child is DiffTreeParentNode diffTreeParentNode)
				{
					childEquality = diffTreeParentNode.EqualityType;
				}

				if (currentEquality < childEquality)
				{
					currentEquality = childEquality;
				}
			}

			equalityType = currentEquality;
		}
	}
}
