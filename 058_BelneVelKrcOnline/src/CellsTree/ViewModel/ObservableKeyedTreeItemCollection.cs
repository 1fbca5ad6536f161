using BelneVel.CoreUtil.Collections.ObjectModel;
using BelneVel.KrcOnline.ViewModel;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
/// <summary>
/// This class manages all TreeViewItemViewModels.
/// 
/// A TreeViewItemViewModel could list up all ByteDevices, all Interface Modules or all Motion Controller as controllerList.
/// </summary>
	public class ObservableKeyedTreeItemCollection : ObservableKeyedCollection<string, TreeViewItemViewModel>
	{
		/// <summary>
		/// Items are keyed by Key. For controllers this is the device id, so a second item with the
		/// same id cannot be added.
		/// </summary>
		protected override string GetKeyForItem(TreeViewItemViewModel item)
		{
			return item.Key;
		}
	}
}
