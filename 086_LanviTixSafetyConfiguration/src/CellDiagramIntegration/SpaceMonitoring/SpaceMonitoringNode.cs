/*
 * Groups one controller's monitored spaces under a safety node whose children are SpaceNode
 * instances, one per space number. At construction only spaces the proxy reports as active get
 * nodes. Activation change events then keep the child list in step. The context menu adds
 * cartesian or axis-specific spaces and switches between showing all spaces and only active ones,
 * tracked by showInactiveSpaces. A dropped space template node is applied to this controller.
 * Every add or remove of children raises ChildNodesStructureChanged.
 */
using Caliburn.Micro;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.PhysicalObjectSafetyData;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using ActivationState = LanviTix.SafetyConfiguration.Contracts.Enums.SpaceActivation;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Properties;
using LanviTix.Utils.LockConditions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.SpaceMonitoring
{
  public class SpaceMonitoringNode : SafetyNodeBase, ISafetySpaceMonitoringDesignator, IDropTarget
  {
    private const string IconFileName = "monitoring_space";

    private readonly ISpaceMonitoringAppServiceOptionProxy appService;
    /// <summary>
    /// False until ShowAllSpaces runs. UpdateChildNode uses it to decide whether nodes for inactive
    /// spaces are kept or dropped.
    /// </summary>
    private bool showInactiveSpaces;

    public SpaceMonitoringNode(string controllerId)
    {
      ControllerId = controllerId;
    
      appService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
      // Children are built before the activation handler is attached, and only from active spaces,
      // which matches showInactiveSpaces starting as false.
      InitializeChildNodes();

      appService.SpaceActivationChanged += AppService_SpaceActivationChanged;

      LockCondition = new LockCondition(lc => !appService.EvaluateOption(ControllerId),
        Resources.LockSafeOperationOrSafeRangeMonitoring);

      appService.SafetyOptionsChanged += OnSafetyOptionsChanged;
    }

    /// <summary>
    /// Raised after children are added or removed. It is not raised when UpdateChildNode only
    /// refreshes an existing node in place.
    /// </summary>
    public event EventHandler ChildNodesStructureChanged;

    #region ISafetySpaceMonitoringDesignator

    public string ControllerId { get; }

    #endregion

    #region SafetyNodeBase

    public override IEnumerable<IContextMenuCommand> Actions
    {
      // This node's four commands come first, followed by the base actions; the list is rebuilt on
      // every read.
      get { return CreateContextMenu().Concat(base.Actions); }
    }

    public override ILockCondition LockCondition { get; }

    public override string Name => Resources.SpaceMonitoring;

    public override uint Order => SafetyNodeOrder.SpaceMonitoring.Value;

    public override string SvgIconName => $"SafetyConfiguration/{IconFileName}";

    /// <summary>
    /// Both proxy handlers are detached whatever the value of disposing, before the base cleanup
    /// runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      appService.SafetyOptionsChanged -= OnSafetyOptionsChanged;
      appService.SpaceActivationChanged -= AppService_SpaceActivationChanged;
      base.Dispose(disposing);
    }

    #endregion

    #region IDropTarget 

    /// <summary>
    /// Returns true only when the option holds for this controller and exactly one item is dragged
    /// whose node is an ISafetySpaceTemplatesNode with a container. A null list, zero items or two
    /// items all return false.
    /// </summary>
    public bool CanDrop(DragDropInfo dragDropInfo)
    {
      if (!appService.EvaluateOption(ControllerId))
      {
        return false;
      }

      if (dragDropInfo.DropItems == null || dragDropInfo.DropItems.Count() != 1)
      {
        return false;
      }

      var dropItem              = dragDropInfo.DropItems.Single();
      var templatePackageElement = (dropItem?.Node as ISafetySpaceTemplatesNode);
      return templatePackageElement?.SpaceTemplateContainer != null;
    }

    /// <summary>
    /// Takes the single item without checking it, so it depends on CanDrop having returned true. It
    /// applies the template container to this controller, then selects this node.
    /// </summary>
    public void Drop(DragDropInfo dragDropInfo)
    {
      var dragDropItem = (dragDropInfo.DropItems.Single().Node as ISafetySpaceTemplatesNode);
      dragDropItem.SpaceTemplateContainer.ApplyTo(ControllerId);

      IoC.Get<ISelectionManager>().SetSelection(this);
    }

    #endregion

    #region Methods

    /// <summary>
    /// The axis-specific menu command is created without an isEnabled delegate, so this option test
    /// is its only gate; if the test fails, a click does nothing.
    /// </summary>
    private void AddNewAxisSpecificSpace()
    {
      if (appService.EvaluateOption(ControllerId))
      {
        appService.AddNewSpace(ControllerId, SpaceRangeType.AxisSpecific);
      }
    }

    /// <summary>
    /// Re-runs the cartesian option check that also drives the menu command's enabled state, so a
    /// stale enabled state still cannot add a space.
    /// </summary>
    private void AddNewCartesianSpace()
    {
      if (appService.EvaluateOptionForCartesianSpaces(ControllerId))
      {
        appService.AddNewSpace(ControllerId, SpaceRangeType.Cartesian);
      }
    }

    /// <summary>
    /// Ignores events for other controllers and senders that are not space DTOs. The DTO sender
    /// carries the activation state that UpdateChildNode reads.
    /// </summary>
    private void AppService_SpaceActivationChanged(object sender, SpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(ControllerId))
      {
        return;
      }

      if (!(sender is ISafetySpaceDto dto))
      {
        return;
      }

      UpdateChildNode(dto);
    }

    /// <summary>
    /// Only the cartesian command gets an isEnabled delegate. Both display-mode commands are
    /// offered whichever mode is current.
    /// </summary>
    private IEnumerable<IContextMenuCommand> CreateContextMenu()
    {
      var addCartesianSpace = new ContextMenuCommand(AddNewCartesianSpace, nameof(AddNewCartesianSpace),
        Resources.AddNewCartesianSpace, isEnabled: () => appService.EvaluateOptionForCartesianSpaces(ControllerId));

      var addAxisSpecificSpace = new ContextMenuCommand(AddNewAxisSpecificSpace, nameof(AddNewAxisSpecificSpace),
        Resources.AddNewAxisSpecificSpace);

      var showAllSpaces = new ContextMenuCommand(ShowAllSpaces, nameof(ShowAllSpaces),
        Resources.ShowAllSpaces);

      var showOnlyActiveSpaces = new ContextMenuCommand(ShowOnlyActiveSpaces, nameof(ShowOnlyActiveSpaces),
        Resources.ShowActiveSpaces);

      return new List<IContextMenuCommand> { addCartesianSpace, addAxisSpecificSpace, showAllSpaces, showOnlyActiveSpaces };
    }

    private void InitializeChildNodes()
    {
      foreach (var spaceDto in appService.GetActiveSpaceDtos(ControllerId))
      {
        ChildNodes.Add(new SpaceNode(spaceDto.SpaceNumber, ControllerId));
      }
    }

    private void OnSafetyOptionsChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
    {
      LockCondition?.RaiseRequerySuggested();
    }

    private void ShowAllSpaces()
    {
      showInactiveSpaces = true;

      // Both queries are lazy, so each Contains check scans ChildNodes as it stands, including
      // nodes added earlier in the loop. The cast requires every child to be a SpaceNode. Example:
      // children exist for spaces 1 and 3 and the proxy reports 1–4, so nodes for 2 and 4 are
      // added.
      var childNodeSpaceNumbers = ChildNodes.Cast<SpaceNode>().Select(node => node.SpaceNumber);
      var deactivatedSpaceDtos = appService.GetSpaceDtos(ControllerId).Select(dto => dto.SpaceNumber).Where(sn => !childNodeSpaceNumbers.Contains(sn));

      foreach (var spaceNumber in deactivatedSpaceDtos)
      {
        var spaceNode = new SpaceNode(spaceNumber, ControllerId);
        ChildNodes.Add(spaceNode);
      }

      ChildNodesStructureChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ShowOnlyActiveSpaces()
    {
      showInactiveSpaces = false;

      var activeSpaceNumbers = appService.GetActiveSpaceDtos(ControllerId).Select(dto => dto.SpaceNumber);

      // ToList fixes the matches before the loop, so removing items from ChildNodes does not
      // disturb the enumeration. Each node is disposed before removal to release its handlers and
      // adapter.
      var inactiveSpaceNodes = ChildNodes.Cast<SpaceNode>().Where(node => !activeSpaceNumbers.Contains(node.SpaceNumber)).ToList();
      foreach (var spaceNode in inactiveSpaceNodes)
      {
        spaceNode.Dispose();
        ChildNodes.Remove(spaceNode);
      }

      ChildNodesStructureChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// An existing node in show-all mode is refreshed in place. In active-only mode an existing
    /// node is removed if its space is now inactive and otherwise left alone. A missing node is
    /// added unless it is inactive while inactive spaces are hidden. Example: space 5 turns
    /// inactive in active-only mode, so its node is disposed and removed and the event fires.
    /// </summary>
    private void UpdateChildNode(ISafetySpaceDto spaceDto)
    {
      var foundNode = ChildNodes.Cast<SpaceNode>().FirstOrDefault(node => node.SpaceNumber == spaceDto.SpaceNumber);

      if (foundNode != null)
      {
        if (showInactiveSpaces)
        {
          foundNode.UpdateNode();
          return;
        }

        if (spaceDto.Activation == ActivationState.Inactive)
        {
          foundNode.Dispose();
          ChildNodes.Remove(foundNode);
          ChildNodesStructureChanged?.Invoke(this, EventArgs.Empty);
        }
        
        return;
      }

      if (!showInactiveSpaces && spaceDto.Activation == ActivationState.Inactive)
      {
        return;
      }

      var newSpaceNode = new SpaceNode(spaceDto.SpaceNumber, ControllerId);
      ChildNodes.Add(newSpaceNode);

      ChildNodesStructureChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}
