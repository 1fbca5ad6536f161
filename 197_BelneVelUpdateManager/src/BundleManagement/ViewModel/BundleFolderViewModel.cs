using System.Collections.ObjectModel;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
  /// <summary>
  /// A folder node of the bundle tree: its name and the folders and bundles below it.
  /// </summary>
  public class BundleFolderViewModel : NotifyPropertyChanged
  {
    public BundleFolderViewModel(string name)
    {
      Name = name;
    }

    public string Name { get; }

    public ObservableCollection<object> Children { get; } = new ObservableCollection<object>();
  }
}
