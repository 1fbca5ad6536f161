/*
 * Abstract row of the diff tree. It adds three compared column texts and an equality category to
 * TreeNode.
 */
namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public abstract class DiffTreeNode : TreeNode
	{

		public abstract string CurrentValue { get; }
		public abstract EqualityType EqualityType { get; }
		public abstract string ImportedValue { get; }

		public abstract string ResultValue { get; }
		
		protected DiffTreeNode(TreeNode parent) : base(parent)
		{
		}
	}
}
