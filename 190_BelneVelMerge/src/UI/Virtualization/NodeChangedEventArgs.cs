/*
 * Carries the changed IMergeNode and the property name, which WrappedMergeNodeCollection passes
 * through NodeChanged and the change-mark provider filters on.
 */
using System;

using StringHelper = BelneVel.CoreUtil.Generics.StringHelper;

namespace BelneVel.Merge.UI.Virtualization
{
	internal class NodeChangedEventArgs : EventArgs
	{
		public NodeChangedEventArgs(IMergeNode node, string propertyName)
		{
			Node         = node;
			PropertyName = propertyName;
		}


		public IMergeNode Node { get; }


		public string PropertyName { get; }


		public override string ToString()
		{
			return $"{nameof(Node)}: {Node}, {nameof(PropertyName)}: {PropertyName}";
		}
	}
}
