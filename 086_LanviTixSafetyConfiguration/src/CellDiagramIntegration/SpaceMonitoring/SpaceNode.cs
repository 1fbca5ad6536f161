/*
 * Shows one numbered space of one controller as a tree node named "<number>: <space name>". Its
 * icon is chosen from the space's range type and protected flag. For cartesian spaces that are not
 * inactive it owns a CartesianSpaceComponentAdapter and exposes that adapter's visual object as
 * VisualObject. UpdateNode creates or disposes the adapter as the range type or activation
 * changes. Handlers for name, range type and protected-flag events on the shared proxy filter on
 * this controller and space number, and Dispose removes them.
 */
using Caliburn.Micro;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyConfiguration._3D.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using ActivationState = LanviTix.SafetyConfiguration.Contracts.Enums.SpaceActivation;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using System;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration.SpaceMonitoring
{
  public sealed class SpaceNode : SafetyNodeBase, ISafetySpaceDesignator
  {
    private const string AxisSpecificProtectedIconFileName = "axis_protected";
    private const string AxisSpecificWorkIconFileName = "axis_workspace";
    private const string CartesianProtectedIconFileName = "cartesian_protected";
    private const string CartesianWorkIconFileName = "cartesian_workspace";

    private readonly ISpaceMonitoringAppServiceOptionProxy appService;
    /// <summary>
    /// Non-null only while the space is cartesian and not inactive; UpdateNode disposes and clears
    /// it otherwise.
    /// </summary>
    private CartesianSpaceComponentAdapter cartesianSpaceComponentAdapter;
    /// <summary>
    /// Last icon file name applied. It stays null if SetIcon has never passed the option check.
    /// </summary>
    private string iconName;

    public SpaceNode(uint spaceNumber, string controllerId)
    {
      ControllerId = controllerId;
      SpaceNumber = spaceNumber;
      appService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();

      var dto = appService.GetSpaceDto(SpaceNumber, ControllerId);
      // Axis-specific or inactive spaces get no adapter and leave VisualObject unset.
      if (dto.RangeType == SpaceRangeType.Cartesian && dto.Activation != ActivationState.Inactive)
      {
        cartesianSpaceComponentAdapter = new CartesianSpaceComponentAdapter(SpaceNumber, controllerId);
        VisualObject = cartesianSpaceComponentAdapter.SpaceComponent.VisualObject;
      }

      // Example: space 3 with the name "Zone" gives "3: Zone".
      Name = $"{SpaceNumber}: {dto.SpaceName}";
      SetIcon();

      appService.NameChanged += AppService_NameChanged;
      appService.RangeTypeChanged += AppService_RangeTypeChanged;
      appService.IsProtectedSpaceChanged += AppService_IsProtectedSpaceChanged;
    }

    #region ISafetySpaceDesignator

    public string ControllerId { get; }

    public uint SpaceNumber { get; }

    #endregion

    #region Node

    public override string Name { get; protected set; }

    /// <summary>
    /// Order is taken straight from the space number.
    /// </summary>
    public override uint Order => SpaceNumber;

    public override string SvgIconName => $"SafetyConfiguration/{iconName}";

    #endregion

    #region Methods

    /// <summary>
    /// If the option fails for this controller, the node disposes itself and returns. Otherwise a
    /// non-cartesian or inactive space loses its adapter and visual object. An active cartesian
    /// space gets a new adapter when it has none or its visual object is missing or invalid. The
    /// icon is refreshed last.
    /// </summary>
    public void UpdateNode()
    {
      if (!appService.EvaluateOption(ControllerId))
      {
        Dispose();
        return;
      }

      var dto = appService.GetSpaceDto(SpaceNumber, ControllerId);

      if (dto.RangeType != SpaceRangeType.Cartesian || dto.Activation == ActivationState.Inactive)
      {
        cartesianSpaceComponentAdapter?.Dispose();
        cartesianSpaceComponentAdapter = null;
        VisualObject = null;
        // Listeners are told VisualObject changed so any 3D object shown for this node can be
        // dropped.
        InvokeNodeChanged(this, nameof(VisualObject));
      }
      else if (dto.Activation != ActivationState.Inactive)
      {
        // An existing adapter with a valid visual object is kept, so repeated updates do not
        // rebuild the 3D component.
        if (cartesianSpaceComponentAdapter == null || VisualObject == null || !VisualObject.IsValid)
        {
          cartesianSpaceComponentAdapter = new CartesianSpaceComponentAdapter(SpaceNumber, ControllerId);
          VisualObject = cartesianSpaceComponentAdapter.SpaceComponent.VisualObject;
          InvokeNodeChanged(this, nameof(VisualObject));
        }
      }

      SetIcon();
    }

    /// <summary>
    /// The handlers and the adapter are released only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        appService.NameChanged -= AppService_NameChanged;
        appService.RangeTypeChanged -= AppService_RangeTypeChanged;
        appService.IsProtectedSpaceChanged -= AppService_IsProtectedSpaceChanged;
        cartesianSpaceComponentAdapter?.Dispose();
      }

      base.Dispose(disposing);
    }

    private void AppService_IsProtectedSpaceChanged(object sender, SpaceEventArgs e)
    {
      if (e.ControllerId.Equals(ControllerId) && e.SpaceNumber == SpaceNumber)
      {
        SetIcon();
      }
    }

    private void AppService_NameChanged(object sender, SpaceEventArgs e)
    {
      // The sender must be a space DTO, because the new name is read from it rather than fetched
      // from the proxy.
      if (!ControllerId.Equals(e.ControllerId) || !SpaceNumber.Equals(e.SpaceNumber) || !(sender is ISafetySpaceDto dto))
      {
        return;
      }

      Name = $"{SpaceNumber}: {dto.SpaceName}";
      InvokeNodeChanged(this, nameof(Name));
    }

    private void AppService_RangeTypeChanged(object sender, SpaceEventArgs e)
    {
      // A range type change can add or drop the cartesian visual, so the full UpdateNode runs
      // instead of only SetIcon.
      if (e.ControllerId.Equals(ControllerId) && e.SpaceNumber == SpaceNumber)
      {
        UpdateNode();
      }
    }

    /// <summary>
    /// The range type selects the cartesian or axis-specific pair, and the protected flag selects
    /// the protected or work icon within it. Example: cartesian and protected gives
    /// "cartesian_protected". NodeChanged is raised only when the name differs; if the option
    /// fails, the current icon stays.
    /// </summary>
    private void SetIcon()
    {
      if (!appService.EvaluateOption(ControllerId))
      {
        return;
      }

      var dto = appService.GetSpaceDto(SpaceNumber, ControllerId);

      var axisSpecificIcon = dto.IsProtectedSpace ? AxisSpecificProtectedIconFileName : AxisSpecificWorkIconFileName;
      var cartesianIcon = dto.IsProtectedSpace ? CartesianProtectedIconFileName : CartesianWorkIconFileName;

      var updatedIconName = dto.RangeType == SpaceRangeType.Cartesian ? cartesianIcon : axisSpecificIcon;

      if (updatedIconName.Equals(iconName))
      {
        return;
      }
      iconName = updatedIconName;
      InvokeNodeChanged(this, nameof(SvgIconName));
    }

    #endregion
  }
}
