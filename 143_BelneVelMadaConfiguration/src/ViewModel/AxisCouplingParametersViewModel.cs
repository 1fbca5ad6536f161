using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.Windows.Input;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// This view model displays a list of axis couplings "SingleConnectionViewModel" and creates new couplings.
  /// </summary>
  public class AxisCouplingParametersViewModel : ItemsPropertyViewModel
  {
    #region Private fields
    /// <summary>
    /// Couplings removed in the UI. Their connections are deleted from the model only in Save, so a
    /// removal is not applied until then.
    /// </summary>
    private readonly List<SingleConnectionViewModel> removedItems = new List<SingleConnectionViewModel>();
    /// <summary>
    /// Couplings added in this session. UndoChanges uses this list to take their connections off
    /// the machine again.
    /// </summary>
    private readonly List<SingleConnectionViewModel> addedItems = new List<SingleConnectionViewModel>();
    private ICommand addCouplingCommand;
    private List<IKinematicNode> nodes;
    private NodeViewModel sinkVM;
    private NodeViewModel sourceVM;
    private IObjectStore objectStore;
    #endregion

    public AxisCouplingParametersViewModel(IKinematicMachine machine, IServiceProvider serviceProvider, Func<String, String> resolveResource, LockCondition canParameterEditCondition)
      : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      Machine = machine;

      GroupKey = ResourceKey = "AxisCouplings";

      FilterOnChilds = false;

      SourceAxisVMs = new ObservableCollection<NodeViewModel>(machine.KinematicNodes.Select(n => new NodeViewModel(n)));
      SinkAxisVMs = new ObservableCollection<NodeViewModel>(machine.KinematicNodes.Select(n => new NodeViewModel(n)));

      SortingDescription = new SortDescription("SortProperty", ListSortDirection.Ascending);
    }

    #region Public properties
    public ICommand AddCouplingCommand
    {
      get
      {
        return addCouplingCommand ?? (addCouplingCommand = new RelayCommand(AddCoupling, CanAddCoupling));
      }
    }

    /// <summary>
    /// This action will close the dialog.
    /// </summary>
    public Action CloseView { get; set; }

    public String DialogTitle
    {
      get
      {
        return KnownTools.GetToolName(AccessRightsManager.CurrentTool);
      }
    }

    public IKinematicMachine Machine { get; set; }

    public Boolean ShowEmptyLabel
    {
      get
      {
        return Items.Count <= 0;
      }
    }

    public Boolean RunningInCatalogEditor 
    {
      get
      {
        return AccessRightsManager.CurrentTool == KnownTools.CatalogEditor;
      }
    }

    /// <summary>
    /// Contains viewmodels for all nodes.
    /// </summary>
    public ObservableCollection<NodeViewModel> SinkAxisVMs { get; set; }

    /// <summary>
    /// Contains viewmodels for all nodes.
    /// </summary>
    public ObservableCollection<NodeViewModel> SourceAxisVMs { get; set; }

    public String SinkAxisLabel
    {
      get
      {
        return ResolveResource("SinkAxisLabel");
      }
    }

    public String SourceAxisLabel
    {
      get
      {
        return ResolveResource("SourceAxisLabel");
      }
    }

    public NodeViewModel SinkVM
    {
      get
      {
        return sinkVM;
      }
      set
      {
        if (sinkVM == value)
        {
          return;
        }

        sinkVM = value;

        FirePropertyChanged(() => SinkVM);
      }
    }

    public NodeViewModel SourceVM
    {
      get
      {
        return sourceVM;
      }
      set
      {
        if (sourceVM == value)
        {
          return;
        }

        sourceVM = value;

        FirePropertyChanged(() => SourceVM);
        // Update the SinkVM after the SourceVM has changed
        UpdateSinks();
      }
    }

    public String Title
    {
      get
      {
        return ResolveResource("ChooseAxisToCouple");
      }
    }

    public IObjectStore ObjectStore
    {
      get
      {
        return objectStore ?? (objectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore);
      }
    }

    /// <summary>
    /// Removing a coupling does not make any remaining item dirty, so pending removals have to be
    /// counted here as well.
    /// </summary>
    public override Boolean IsDirty
    {
      get
      {
        // Items already removed from Items cannot report their own dirty state, so removedItems is
        // checked in addition to the base state.
        return base.IsDirty || removedItems.Any();
      }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Returns is filtered always false when is running in catalog editor, otherwise base.IsFiltered.
    /// </summary>
    public override Boolean IsFiltered
    {
      get
      {
        if (AccessRightsManager.CurrentTool == KnownTools.CatalogEditor)
        {
          return false;
        }
        return base.IsFiltered;
      }
    }

    /// <summary>
    /// Returns IsVisible is always true when is running in catalog editor, otherwise base.IsVisible.
    /// </summary>
    public override Boolean IsVisible
    {
      get
      {
        if (AccessRightsManager.CurrentTool == KnownTools.CatalogEditor)
        {
          return true;
        }
        return base.IsVisible;
      }
    }
    #endregion

    #region Protected members
    protected IList<IKinematicNode> Nodes
    {
      get
      {
        if (nodes == null)
        {
          nodes = new List<IKinematicNode>(Machine.KinematicNodes);
        }

        return nodes;
      }
    }

    public override void UndoChanges()
    {
      // Both the removals and EndUpdate run inside one object store transaction.
      using (OsTrans osTrans = new OsTrans(Machine))
      {
        // Undo possibly added couplings
        for (Int32 i = addedItems.Count - 1; i >= 0; i--)
        {
          Machine.Connections.Remove(addedItems[i].Connection);
          Items.Remove(addedItems[i]);
        }

        // Pending removals are dropped and their couplings are listed again, each by a new view
        // model, because a removed one stays marked as removed and its Save deletes the coupling.
        foreach (SingleConnectionViewModel removedItem in removedItems.Except(addedItems))
        {
          SingleConnectionViewModel restoredVM = new SingleConnectionViewModel(removedItem.Source, removedItem.Sink, removedItem.Connection, this, ServiceProvider, ResolveResource, ParameterLockCondition);
          restoredVM.IsDirtyChanged += OnDirtyChanged;
          Items.Add(restoredVM);
        }

        removedItems.Clear();
        addedItems.Clear();
        osTrans.EndUpdate();
      }

      FirePropertyChanged(() => ShowEmptyLabel);
      RaiseIsDirtyChanged();
    }
    #endregion

    #region Public methods
    public void AddCoupling(Object o)
    {
      if (SourceVM != null && SinkVM != null)
      {
        // Access rights are set on the new connection before it is added to the machine.
        IAxisCouplingConnection connection = CreateCouplingConnection();
        AccessRightsManager.SetAccessRightsForTool(connection, KnownTools.SmartHMI, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Delete);
        AccessRightsManager.SetAccessRightsForTool(connection, KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.Delete);
        AccessRightsManager.SetAccessRightsForTool(connection, KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write);

        IKinematicMachine kinMachine = SourceVM != null ? SourceVM.Node.KinematicMachine : SinkVM.Node.KinematicMachine;
        using (OsTrans t = new OsTrans(kinMachine))
        {
          // The return value of Add replaces the created object, so the view model wraps the
          // instance that the machine actually holds.
          connection = kinMachine.Connections.Add(connection) as IAxisCouplingConnection;
          // Now the view will be updated

          t.EndUpdate();
        }

        SingleConnectionViewModel newCouplingVM = new SingleConnectionViewModel(SourceVM.Node, SinkVM.Node, connection, this, ServiceProvider, ResolveResource, ParameterLockCondition);
        // Subscribed so that later edits on the new coupling bubble up to this view model's dirty
        // state.
        newCouplingVM.IsDirtyChanged += OnDirtyChanged;

        Items.Add(newCouplingVM);
        addedItems.Add(newCouplingVM);
      }

      // The empty-label and dirty notifications are raised only when a close action is set.
      if (CloseView != null)
      {
        CloseView();

        FirePropertyChanged(() => ShowEmptyLabel);
        RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Prepares the add dialog and handles the content.
    /// </summary>
    public void PrepareAdd()
    {
      SourceAxisVMs.Clear();
      foreach (IKinematicNode node in Nodes)
      {
        SourceAxisVMs.Add(new NodeViewModel(node));
      }

      // Counts, for each source node, how many couplings already start from it.
      Dictionary<IKinematicNode, Int32> existingSources = new Dictionary<IKinematicNode, Int32>();

      IEnumerable<IAxisCouplingConnection> connections = Machine.Connections.OfType<IAxisCouplingConnection>();
      var addedConnections = Items.OfType<SingleConnectionViewModel>().Select(x => x.Connection);

      // Union adds couplings created in this dialog that are not yet part of Machine.Connections.
      // Union also removes duplicates, so no coupling is counted twice.
      foreach (IAxisCouplingConnection coupling in connections.Union(addedConnections).ToList())
      {
        IKinematicNode node = coupling.Source as IKinematicNode;

        if (node == null)
        {
          continue;
        }

        if (!existingSources.ContainsKey(node))
        {
          existingSources.Add(node, 0);
        }
        // Increase the value
        existingSources[node]++;
      }

      // Get all nodes which already have a coupling connection. it is not allowed to add multible couplings 
      // - so if the source exists for all other nodes - remove it.
      Int32 otherNodeCount = Nodes.Count - 1;
      foreach (KeyValuePair<IKinematicNode, Int32> nodeOccurancePair in existingSources)
      {
        if (nodeOccurancePair.Value >= otherNodeCount)
        {
          NodeViewModel sources = SourceAxisVMs.FirstOrDefault(s => s.Node.Equals(nodeOccurancePair.Key));
          if (sources != null)
          {
            SourceAxisVMs.Remove(sources);
          }
        }
      }

      // Assigning SourceVM runs UpdateSinks, which fills the sink list for the first remaining
      // source.
      SourceVM = SourceAxisVMs.FirstOrDefault();
    }

    public override void Save()
    {
      if (!IsDirty)
      {
        return;
      } 
      
      // Pending removals are applied to the model before the remaining dirty items are saved.
      foreach (SingleConnectionViewModel removedItem in removedItems)
      {
        if (removedItem.Connection != null)
        {
          removedItem.Connection.Remove();
        }
      }

      // Cleared before the loop so that IsDirty no longer reports the applied removals.
      removedItems.Clear();
      addedItems.Clear();
      // Save all items which have changes
      foreach (PropertyViewModel itemViewModel in this.Items)
      {
        if (itemViewModel.IsDirty)
        {
          itemViewModel.Save();
        }
      }

      RaiseIsDirtyChanged();
    }

    public void Remove(SingleConnectionViewModel itemToRemove)
    {
      Items.Remove(itemToRemove);
      removedItems.Add(itemToRemove);

      FirePropertyChanged(() => ShowEmptyLabel);
      RaiseIsDirtyChanged();
    }
    #endregion

    #region Private members
    /// <summary>
    /// Each coupling is reached from both of its nodes. It is listed only from its source node, so
    /// it appears once.
    /// </summary>
    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      foreach (IKinematicNode node in Machine.KinematicNodes)
      {
        IEnumerable<IAxisCouplingConnection> connections = node.GetConnections<IAxisCouplingConnection>();
        foreach (IAxisCouplingConnection connection in connections)
        {
          // Only add if it is a node source
          IKinematicNode source = connection.Source as IKinematicNode;
          if (source != null && source.Equals(node))
          {
            IKinematicNode sink = connection.Sink as IKinematicNode;
            if (sink != null)
            {
              SingleConnectionViewModel vm = new SingleConnectionViewModel(source, sink, connection, this, ServiceProvider, ResolveResource, ParameterLockCondition);
              yield return vm;
            }
          }
        }
      }
    }

    private IAxisCouplingConnection CreateCouplingConnection()
    {
      // Builds an object name in the form "SourceToSink". "<Null>" stands in for a missing node.
      String objectName = String.Format("{0}To{1}", 
        SourceVM.Node == null ? "<Null>" : SourceVM.Node.SimpleName(),
        SinkVM.Node == null ? "<Null>" : SinkVM.Node.SimpleName());
      
      return ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IAxisCouplingConnection), objectName) as IAxisCouplingConnection;
    }

    /// <summary>
    /// Updates the SinkList of NodeViewModels based on the selected source and existing sinks.
    /// </summary>
    private void UpdateSinks()
    {
      SinkAxisVMs.Clear();
      if (SourceVM == null)
      {
        return;
      }

      // A node cannot be coupled to itself.
      List<IKinematicNode> usableSinks = Nodes.Except(new[] { SourceVM.Node }).ToList();

      if (usableSinks.FirstOrDefault() == null)
      {
        return;
      }

      // Get all existing coupling connections
      IEnumerable<IAxisCouplingConnection> connections = Machine.Connections.OfType<IAxisCouplingConnection>();

      // Add all non active sinks which are created in this dialog.
      var addedConnections = Items.OfType<SingleConnectionViewModel>().Select(x => x.Connection);

      // We need to calculate the usable sinks.
      // Each sink can occur once for a source so we need check for existing connections of the selected source - to get the sinks which are in use.
      // Remove sinks which have already a connection for the selected source.
      foreach (IAxisCouplingConnection existingConnection in connections.Union(addedConnections).ToList())
      {
        // A sink may be coupled only once to each source. Sinks already used by the selected
        // source are dropped.
        if (existingConnection.Source.Equals(SourceVM.Node))
        {
          IKinematicNode unUsableSink = usableSinks.FirstOrDefault(c => c.Equals(existingConnection.Sink));
          if (unUsableSink != null)
          {
            usableSinks.Remove(unUsableSink);
          }
        }
      }

      // Check if some nodes remained
      if (!usableSinks.Any())
      {
        return;
      }

      // Add usable sinks
      foreach (IKinematicNode sink in usableSinks)
      {
        SinkAxisVMs.Add(new NodeViewModel(sink));
      }

      // Set the sink if neccessary
      if (!SinkAxisVMs.Contains(SinkVM))
      {
        SinkVM = SinkAxisVMs.FirstOrDefault();
      }
    }

    private Boolean CanAddCoupling(Object obj)
    {
      if (SourceVM == null || SinkVM == null)
      {
        return false;
      }

      return true;
    }
    #endregion
  }
}
