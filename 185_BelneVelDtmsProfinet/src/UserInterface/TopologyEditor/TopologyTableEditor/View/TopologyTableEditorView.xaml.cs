/*
 * Code-behind for the topology table editor view. Apply passes edits on to the view model. A
 * DataContext change renews the view's subscription to editor changes, and loading expands the
 * tree list's nodes.
 */
using System.Windows;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.View;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.ViewModel.Topology;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.View
{
  /// <summary>
  /// Interaction logic for TopologyTableEditorView.xaml
  /// </summary>
  public partial class TopologyTableEditorView
  {
    public TopologyTableEditorView()
    {
      InitializeComponent();
      Loaded += OnLoaded;
    }

    public override void Apply()
    {
      // Apply does nothing while the DataContext is null or of another type.
      if (DataContext is TopologyTableEditorViewModel vm)
      {
        vm.ApplyChanges();
      }
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs eventArgs)
    {
      base.OnPropertyChanged(eventArgs);
      // All other property changes are ignored, so the subscription is renewed only when
      // DataContext changes.
      if (eventArgs.Property.Name != nameof(DataContext))
      {
        return;
      }

      // The cast gives null when the DataContext is cleared. A non-null DataContext of any other
      // type throws InvalidCastException here.
      SubscribeToTopologyEditorChanges((TopologyTableEditorViewModel?)DataContext);
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      // This runs on each Loaded event and expands every node that is in Nodes at that moment.
      foreach (Controls.TreeList.TreeNode treeViewItem in devicesTreeList.Nodes)
      {
        treeViewItem.IsExpanded = true;
      }
    }
  }
}
