using System;
using Syritia.SignalConnection;

namespace Syritia.SignalConnection.UI
{
  /// <summary>
  /// Parameter providing data for the SelectionChanged event.
  /// </summary>
  public class SelectionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the SelectionChangedEventArgs class with the specified 
    /// browser, orientation and selected ITreeItem.
    /// </summary>
    public SelectionChangedEventArgs(ISignalProvider browser, AdapterOrientation orientation, ITreeItem selectedItem)
    {
      // References are stored as given, without checks. Browser and Orientation identify the tree
      // that raised the event, so one handler can serve several trees.
      this.browser = browser;
      this.orientation = orientation;
      this.selectedItem = selectedItem;
    }

    /// <summary>
    /// Gets the browser service object.
    /// </summary>
    public ISignalProvider Browser
    {
      get
      {
        return browser;
      }
    }

    /// <summary>
    /// Gets the selected ITreeItem.
    /// </summary>
    public ITreeItem SelectedItem
    {
      get
      {
        // Null when the tree's selection was cleared.
        return selectedItem;
      }
    }

    /// <summary>
    /// Gets the selected orientation.
    /// </summary>
    public AdapterOrientation Orientation
    {
      get
      {
        return orientation;
      }
    }

    /// <summary>
    /// Browser service object.
    /// </summary>
    private ISignalProvider browser;
    
    /// <summary>
    /// Selected ITreeItem.
    /// </summary>
    private ITreeItem selectedItem;

    /// <summary>
    /// Selected orientation.
    /// </summary>
    private AdapterOrientation orientation;
  }
}
