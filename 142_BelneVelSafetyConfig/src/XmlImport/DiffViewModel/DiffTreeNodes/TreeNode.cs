/*
 * Base item of the diff tree model. It holds a parent link and a child list, and raises
 * PropertyChanged whenever FirePropertyChanged is called.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Controls.TreeList;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public abstract class TreeNode : ITreeModel, INotifyPropertyChanged
	{
		public abstract IEnumerable GetChildren(object parent);
		public abstract bool HasChildren(object parent);

		protected TreeNode([CanBeNull]TreeNode parent)
		{
			Parent = parent;
			// The child list starts empty, so subclasses can add to it without null checks.
			Children = new List<TreeNode>();
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		public IList<TreeNode> Children { get; protected set; }

		public TreeNode Parent { get; protected set; }

		/// <summary>
		/// Public so that child rows can raise notifications on their parent.
		/// </summary>
		public void FirePropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}

}
