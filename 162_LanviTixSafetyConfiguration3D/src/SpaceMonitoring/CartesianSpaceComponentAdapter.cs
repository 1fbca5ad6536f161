/*
 * Keeps one Cartesian safety space, identified by controller id and space number, in two-way sync
 * with a 3D scene: a space component, a block feature for its surfaces and a geometry feature for
 * its edge lines. The constructor resolves services through IoC, builds the three objects, places
 * and sizes them from the stored DTOs, and subscribes to events only after that. Setting changes
 * from the app services move, rotate, resize, re-attach or recolour the objects. Dragging the
 * component or block in the scene writes rounded values back to the services. Deleting any of the
 * objects, switching the space off or away from Cartesian, or the option no longer evaluating for
 * the controller leads to Dispose.
 */
using System;
using System.Linq;

using Caliburn.Micro;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

using TelveVo.Create3D;

using Vector3 = TelveVo.Create3D.Vector3;

namespace LanviTix.SafetyConfiguration._3D.SpaceMonitoring
{
  public sealed partial class CartesianSpaceComponentAdapter : IDisposable, IHandle<SpaceListHighlightMessage>
  {
    private readonly IApplication application;

    private readonly ISpaceMonitoringCartesianAppServiceOptionProxy cartesianSpaceAppService;

    private readonly IEventAggregator eventAggregator;

    private readonly IKinematicTracker kinematicTracker;

    private readonly IRenderService renderService;

    private readonly ISafetyConfigRobotExchangeHandler robotExchangeHandler;

    private readonly ISafeMonitoringAppServiceOptionProxy safeMonitoringService;

    private readonly ISpaceMonitoringAppServiceOptionProxy spaceAppService;

    private readonly ISpaceMonitoringFeatureMaterial spaceMaterials;

    /// <summary>
    /// Cached monitoring state for this controller, read by SetMaterials to choose between ignored
    /// and alarm materials; SafeMonitoringChanged keeps it current after construction.
    /// </summary>
    private bool safeMonitoringEnabled;

    /// <summary>
    /// Non-null only between a simulation start and the next reset or Dispose.
    /// </summary>
    private SignalSpaceAppearance signalSpaceAppearance;

    /// <summary>
    /// Order matters here: Block and GeometryFeature must exist before SetSimComponentReference,
    /// because it calls SetMaterials, which reads Block. MoveBlock runs before ResizeBlock because
    /// the edge lines are built from the block's current transform. Listeners are attached last, so
    /// these initial placements do not reach ComponentMoved or BlockMoved.
    /// </summary>
    public CartesianSpaceComponentAdapter(uint spaceNumber, string controllerId)
    {
      this.SpaceNumber = spaceNumber;
      this.ControllerId = controllerId;
      this.application = IoC.Get<IApplication>();

      this.spaceAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();
      this.cartesianSpaceAppService = IoC.Get<ISpaceMonitoringCartesianAppServiceOptionProxy>();
      this.renderService = IoC.Get<IRenderService>();
      this.eventAggregator = IoC.Get<IEventAggregator>();
      this.safeMonitoringService = IoC.Get<ISafeMonitoringAppServiceOptionProxy>();
      this.kinematicTracker = IoC.Get<IKinematicTracker>();
      this.robotExchangeHandler = IoC.Get<ISafetyConfigRobotExchangeHandler>();

      this.safeMonitoringEnabled = this.safeMonitoringService.GetMonitoringState(controllerId);

      this.SpaceComponent = SafetyCartesianSpaceComponent.Create(
        this.ControllerId,
        spaceNumber,
        this.application);

      this.spaceMaterials = IoC.Get<ISpaceMonitoringFeatureMaterial>();
      this.Block = this.SpaceComponent.CreateBlockFeature();
      this.GeometryFeature = this.SpaceComponent.CreateGeometryFeature();

      // The reference system chooses the scene node that the component is attached to.
      SpaceReferenceSystem referenceSystem = this.cartesianSpaceAppService
        .GetCartesianSpaceOriginPositionDto(spaceNumber, controllerId).ReferenceSystem;

      this.SetSimComponentReference(referenceSystem);
      this.MoveComponent();
      this.RotateComponent();
      this.MoveBlock();
      this.ResizeBlock();
      this.AddListeners();
    }

    /// <summary>
    /// Gets the simulation component of the space.
    /// </summary>
    public ISafetyCartesianSpaceComponent SpaceComponent { get; private set; }

    internal ISafetyCartesianSpaceBlockFeature Block { get; private set; }

    internal string ControllerId { get; }

    internal uint SpaceNumber { get; }

    /// <summary>
    /// Gets the geometry feature of the simulation component.
    /// </summary>
    private ISafetyCartesianSpaceGeometryFeature GeometryFeature { get; set; }

    /// <summary>
    /// Every subscription here has a matching removal in RemoveListeners, so the two lists must be
    /// changed together.
    /// </summary>
    private void AddListeners()
    {
      this.application.Simulation.SimulationStarted += this.Application_SimulationStarted;
      this.application.Simulation.SimulationReset += this.Application_SimulationReset;

      this.safeMonitoringService.MonitoringChanged += this.SafeMonitoringChanged;
      this.SpaceComponent.VisualObject.ObjectInvalidated += this.RepresentationDeleted;
      this.SpaceComponent.VisualObject.TransformationChanged += this.ComponentMoved;
      this.Block.VisualObject.TransformationChanged += this.BlockMoved;
      this.Block.VisualObject.ObjectInvalidated += this.RepresentationDeleted;
      this.GeometryFeature.VisualObject.ObjectInvalidated += this.RepresentationDeleted;

      this.cartesianSpaceAppService.SizeChanged += this.AppService_SizeChanged;
      this.cartesianSpaceAppService.WorkspaceReferenceChanged += this.AppService_WorkspaceReferenceChanged;
      this.cartesianSpaceAppService.OriginOrientationChanged += this.AppService_OriginOrientationChanged;
      this.cartesianSpaceAppService.OriginPositionChanged += this.AppService_OriginPositionChanged;
      this.spaceAppService.IsProtectedSpaceChanged += this.SpaceAppServiceIsProtectedSpaceChanged;
      this.spaceAppService.StopAtBoundariesChanged += this.SpaceAppServiceStopAtBoundariesChanged;
      this.spaceAppService.RangeTypeChanged += this.SpaceAppServiceRangeTypeChanged;
      this.spaceAppService.SpaceActivationChanged += this.SpaceAppServiceActivationChanged;
      this.cartesianSpaceAppService.SafetyOptionsChanged += this.AppService_SafetyOptionsChanged;

      this.kinematicTracker.RobotWorldNodeChanged += this.KinematicTracker_RobotWorldNodeChanged;
      this.robotExchangeHandler.RobotExchanged += this.RobotExchangeHandler_RobotExchanged;

      // Registers this adapter for SpaceListHighlightMessage, which arrives in Handle.
      this.eventAggregator.Subscribe(this);
    }

    private void AddSignalSimulationAppearance()
    {
      // The appearance receives the adapter itself and is disposed again on reset or in Dispose.
      this.signalSpaceAppearance = SignalSpaceAppearance.ApplyTo(this);
    }

    private void Application_SimulationReset(object sender, EventArgs e)
    {
      this.RemoveSignalSimulationAppearance();
    }

    private void Application_SimulationStarted(object sender, EventArgs e)
    {
      this.AddSignalSimulationAppearance();
    }

    /// <summary>
    /// These service events fire for every space, so each handler first drops events for other
    /// controllers or space numbers. It then does nothing while the option does not evaluate for
    /// the controller.
    /// </summary>
    private void AppService_OriginOrientationChanged(
      object sender,
      CartesianSpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.RotateComponent();
      // Rotating the component changes where the block sits in the world, so the edge lines are
      // recomputed from the block transform before the rebuild.
      this.UpdateLineSet();
      this.SpaceComponent.Rebuild();
      this.SetMaterials();
    }

    private void AppService_OriginPositionChanged(
      object sender,
      CartesianSpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.MoveComponent();
      this.UpdateLineSet();
      this.SpaceComponent.Rebuild();
      this.SetMaterials();
    }

    /// <summary>
    /// The event args are not checked: the adapter disposes itself as soon as the option no longer
    /// evaluates for its controller, and stays otherwise.
    /// </summary>
    private void AppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
    {
      if (this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.Dispose();
    }

    private void AppService_SizeChanged(object sender, CartesianSpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.MoveBlock();
      this.ResizeBlock();
      this.UpdateLineSet();
      this.SpaceComponent.Rebuild();
      this.SetMaterials();
    }

    private void AppService_WorkspaceReferenceChanged(object sender, CartesianSpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      // Only a sender that is an origin DTO carries the new reference system; any other sender is
      // ignored.
      if (!(sender is ISafetySpaceCartesianOriginPositionDto safetySpace))
      {
        return;
      }

      this.SetSimComponentReference(safetySpace.ReferenceSystem);
    }

    /// <summary>
    /// The block's position stands for the minimum corner of the space, so dragging it shifts the
    /// whole box and keeps its size. Example: stored X from 100 to 400 gives a length of 300. If
    /// the block is dragged to X 150.04, that rounds to 150.0, so the minimum becomes 150.0 and the
    /// maximum 450.0.
    /// </summary>
    private void BlockMoved(object sender, EventArgs e)
    {
      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      Matrix matrix = this.Block.GetTransformationMatrix();
      Vector3 newPosition = matrix.GetP();
      Vector3 roundedNewPosition = new Vector3(
        Math.Round(newPosition.X, 1),
        Math.Round(newPosition.Y, 1),
        Math.Round(newPosition.Z, 1));
      bool positionChanged = this.NewOffsetDiffers(roundedNewPosition);

      if (positionChanged)
      {
        ISafetySpaceCartesianSizeDto sizeDto = this.cartesianSpaceAppService.GetCartesianSpaceSizeDto(
          this.SpaceNumber,
          this.ControllerId);

        // Lengths are read before SetMinimumPoint writes, so they still describe the old box.
        double xLength = sizeDto.XMax.Value - sizeDto.XMin.Value;
        double yLength = sizeDto.YMax.Value - sizeDto.YMin.Value;
        double zLength = sizeDto.ZMax.Value - sizeDto.ZMin.Value;

        this.cartesianSpaceAppService.SetMinimumPoint(
          roundedNewPosition.X,
          roundedNewPosition.Y,
          roundedNewPosition.Z,
          this.SpaceNumber,
          this.ControllerId);

        this.cartesianSpaceAppService.SetMaximumPoint(
          roundedNewPosition.X + xLength,
          roundedNewPosition.Y + yLength,
          roundedNewPosition.Z + zLength,
          this.SpaceNumber,
          this.ControllerId);
      }

      // The rebuild and render run even when the rounded position matches the stored minimum.
      this.SpaceComponent.Rebuild();
      this.renderService.RequestRender();
    }

    /// <summary>
    /// Scene positions and angles are rounded to one decimal and written back only when the rounded
    /// value differs from the stored one. Unchanged axes therefore cause no service calls.
    /// </summary>
    private void ComponentMoved(object sender, EventArgs e)
    {
      if (!this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      Matrix matrix = this.SpaceComponent.GetTransformationMatrix();
      Vector3 newPosition = matrix.GetP();
      Vector3 roundedNewPosition = new Vector3(
        Math.Round(newPosition.X, 1),
        Math.Round(newPosition.Y, 1),
        Math.Round(newPosition.Z, 1));
      bool originChanged = this.NewOriginDiffers(roundedNewPosition);

      if (originChanged)
      {
        this.cartesianSpaceAppService.SetOriginPosition(
          roundedNewPosition.X,
          roundedNewPosition.Y,
          roundedNewPosition.Z,
          this.SpaceNumber,
          this.ControllerId);
      }

      Vector3 newOrientation = matrix.GetWPR();
      Vector3 roundedOrientation = new Vector3(
        Math.Round(newOrientation.X, 1),
        Math.Round(newOrientation.Y, 1),
        Math.Round(newOrientation.Z, 1));
      bool orientationChanged = this.NewOrientationDiffers(roundedOrientation);

      if (orientationChanged)
      {
        // The WPR vector holds (C, B, A), the same order RotateComponent uses to build it, so its
        // components are passed in reverse.
        this.cartesianSpaceAppService.SetOriginOrientation(
          roundedOrientation.Z,
          roundedOrientation.Y,
          roundedOrientation.X,
          this.SpaceNumber,
          this.ControllerId);
      }

      this.renderService.RequestRender();
    }

    /// <summary>
    /// The component is re-attached to the new robot world node only when the space is
    /// robot-referenced; other reference systems keep their node.
    /// </summary>
    private void KinematicTracker_RobotWorldNodeChanged(
      object sender,
      RobotWorldNodeChangedEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || !this.cartesianSpaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      SpaceReferenceSystem spaceReferenceSystem = this.cartesianSpaceAppService.GetCartesianSpaceOriginPositionDto(
        this.SpaceNumber,
        this.ControllerId).ReferenceSystem;

      if (spaceReferenceSystem == SpaceReferenceSystem.Robot)
      {
        this.SpaceComponent.VisualObject.RootNode.AttachTo(e.NewRobotWorld);
      }
    }

    /// <summary>
    /// Puts the block's origin at the stored minimum corner (XMin, YMin, ZMin). It skips the
    /// transform change and render when the block is already within 0.1 of that point.
    /// </summary>
    private void MoveBlock()
    {
      ISafetySpaceCartesianSizeDto sizeDto = this.cartesianSpaceAppService.GetCartesianSpaceSizeDto(
        this.SpaceNumber,
        this.ControllerId);

      Matrix matrix = this.Block.GetTransformationMatrix();
      var origin = new Vector3(
        sizeDto.XMin.Value,
        sizeDto.YMin.Value,
        sizeDto.ZMin.Value);

      if (matrix.GetP().EqualsThreshold(origin, 0.1))
      {
        return;
      }

      matrix.SetP(origin);
      this.Block.SetTransformationMatrix(matrix);
      this.renderService.RequestRender();
    }

    private void MoveComponent()
    {
      ISafetySpaceCartesianOriginPositionDto originPositionDto = this.cartesianSpaceAppService.GetCartesianSpaceOriginPositionDto(
        this.SpaceNumber,
        this.ControllerId);

      Matrix matrix = this.SpaceComponent.GetTransformationMatrix();
      matrix.SetP(new Vector3(
        originPositionDto.OriginX.Value,
        originPositionDto.OriginY.Value,
        originPositionDto.OriginZ.Value));

      this.SpaceComponent.SetTransformationMatrix(matrix);
    }

    /// <summary>
    /// Exact comparison against the stored minimum corner. BlockMoved passes a position already
    /// rounded to one decimal.
    /// </summary>
    private bool NewOffsetDiffers(Vector3 newPosition)
    {
      ISafetySpaceCartesianSizeDto sizeDto = this.cartesianSpaceAppService.GetCartesianSpaceSizeDto(
        this.SpaceNumber,
        this.ControllerId);

      var origin = new Vector3(
        sizeDto.XMin.Value,
        sizeDto.YMin.Value,
        sizeDto.ZMin.Value);

      return !newPosition.Equals(origin);
    }

    /// <summary>
    /// Exact equality with the stored angles means no change. Otherwise the stored angles are
    /// pushed through a matrix and read back, rounded like the caller's value, because one rotation
    /// can be expressed by more than one angle triple. A scene orientation that equals this
    /// round-tripped triple is treated as unchanged, so it is not written back under a different
    /// but equivalent form.
    /// </summary>
    private bool NewOrientationDiffers(Vector3 newOrientation)
    {
      ISafetySpaceCartesianOriginOrientationDto orientationDto = this.cartesianSpaceAppService
        .GetCartesianSpaceOriginOrientationDto(this.SpaceNumber, this.ControllerId);

      var originOrientation = new Vector3(
        orientationDto.OriginC.Value,
        orientationDto.OriginB.Value,
        orientationDto.OriginA.Value);

      if (newOrientation.Equals(originOrientation))
      {
        return false;
      }

      // Only the rotation part of this matrix is set and read, so starting from Matrix.Zero does
      // not affect the angles returned.
      var orientationMatrix = Matrix.Zero;
      orientationMatrix.SetWPR(originOrientation);

      Vector3 matrixOrientation = orientationMatrix.GetWPR();
      Vector3 roundedOrientation = new Vector3(
        Math.Round(matrixOrientation.X, 1),
        Math.Round(matrixOrientation.Y, 1),
        Math.Round(matrixOrientation.Z, 1));

      return !roundedOrientation.Equals(newOrientation);
    }

    /// <summary>
    /// Exact comparison against the stored origin. ComponentMoved passes a position already rounded
    /// to one decimal.
    /// </summary>
    private bool NewOriginDiffers(Vector3 newPosition)
    {
      ISafetySpaceCartesianOriginPositionDto originPositionDto = this.cartesianSpaceAppService.GetCartesianSpaceOriginPositionDto(
        this.SpaceNumber,
        this.ControllerId);

      var originPosition = new Vector3(
        originPositionDto.OriginX.Value,
        originPositionDto.OriginY.Value,
        originPositionDto.OriginZ.Value);

      return !newPosition.Equals(originPosition);
    }

    /// <summary>
    /// This can run twice, once from RepresentationDeleted and again from Dispose. Removing a
    /// handler that is not attached does nothing. The null checks cover the features after Dispose
    /// has cleared them.
    /// </summary>
    private void RemoveListeners()
    {
      this.eventAggregator.Unsubscribe(this);

      this.safeMonitoringService.MonitoringChanged -= this.SafeMonitoringChanged;

      this.cartesianSpaceAppService.OriginOrientationChanged -= this.AppService_OriginOrientationChanged;
      this.cartesianSpaceAppService.OriginPositionChanged -= this.AppService_OriginPositionChanged;
      this.cartesianSpaceAppService.SizeChanged -= this.AppService_SizeChanged;
      this.cartesianSpaceAppService.WorkspaceReferenceChanged -= this.AppService_WorkspaceReferenceChanged;
      this.spaceAppService.IsProtectedSpaceChanged -= this.SpaceAppServiceIsProtectedSpaceChanged;
      this.spaceAppService.StopAtBoundariesChanged -= this.SpaceAppServiceStopAtBoundariesChanged;
      this.spaceAppService.RangeTypeChanged -= this.SpaceAppServiceRangeTypeChanged;
      this.spaceAppService.SpaceActivationChanged -= this.SpaceAppServiceActivationChanged;
      this.cartesianSpaceAppService.SafetyOptionsChanged -= this.AppService_SafetyOptionsChanged;

      this.kinematicTracker.RobotWorldNodeChanged -= this.KinematicTracker_RobotWorldNodeChanged;
      this.robotExchangeHandler.RobotExchanged -= this.RobotExchangeHandler_RobotExchanged;

      this.application.Simulation.SimulationStarted -= this.Application_SimulationStarted;
      this.application.Simulation.SimulationReset -= this.Application_SimulationReset;

      if (this.GeometryFeature != null)
      {
        this.GeometryFeature.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
      }

      if (this.Block != null)
      {
        this.Block.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
        this.Block.VisualObject.TransformationChanged -= this.BlockMoved;
      }

      if (this.SpaceComponent != null)
      {
        this.SpaceComponent.VisualObject.TransformationChanged -= this.ComponentMoved;
        this.SpaceComponent.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
      }
    }

    private void RemoveSignalSimulationAppearance()
    {
      this.signalSpaceAppearance?.Dispose();
      this.signalSpaceAppearance = null;
    }

    /// <summary>
    /// Deleting any of the three scene objects removes the whole space from the configuration, but
    /// only while the option evaluates for the controller; the adapter then disposes either way.
    /// Listeners are removed first, so events raised while the space is removed no longer reach
    /// this adapter.
    /// </summary>
    private void RepresentationDeleted(object sender, EventArgs e)
    {
      this.RemoveListeners();

      if (this.spaceAppService.EvaluateOption(this.ControllerId))
      {
        this.spaceAppService.RemoveSpace(this.SpaceNumber, this.ControllerId);
      }

      this.Dispose();
    }

    /// <summary>
    /// Applies the stored min/max to the block's size, then redraws the edges and rebuilds so lines
    /// and materials match the new box.
    /// </summary>
    private void ResizeBlock()
    {
      ISafetySpaceCartesianSizeDto sizeDto = this.cartesianSpaceAppService.GetCartesianSpaceSizeDto(
        this.SpaceNumber,
        this.ControllerId);

      this.Block.SetSize(sizeDto);

      this.UpdateLineSet();
      this.SpaceComponent.Rebuild();
      this.SetMaterials();
    }

    /// <summary>
    /// An exchange can involve several controllers. The component is re-attached whenever its
    /// controller is one of them, whatever the reference system.
    /// </summary>
    private void RobotExchangeHandler_RobotExchanged(object sender, RobotExchangedEventArgs e)
    {
      if (!e.ControllerIds.Contains(this.ControllerId))
      {
        return;
      }

      SpaceReferenceSystem referenceSystem = this.cartesianSpaceAppService
        .GetCartesianSpaceOriginPositionDto(this.SpaceNumber, this.ControllerId).ReferenceSystem;

      this.SetSimComponentReference(referenceSystem);
    }

    private void RotateComponent()
    {
      ISafetySpaceCartesianOriginOrientationDto originOrientationDto = this.cartesianSpaceAppService.GetCartesianSpaceOriginOrientationDto(
        this.SpaceNumber,
        this.ControllerId);
      Matrix matrix = this.SpaceComponent.GetTransformationMatrix();
      matrix.SetWPR(new Vector3(
        originOrientationDto.OriginC.Value,
        originOrientationDto.OriginB.Value,
        originOrientationDto.OriginA.Value));

      this.SpaceComponent.SetTransformationMatrix(matrix);
    }

    /// <summary>
    /// The state carried by the event replaces the cached value; the materials are then recomputed
    /// from it.
    /// </summary>
    private void SafeMonitoringChanged(object sender, SafeMonitoringEventArgs e)
    {
      if (!this.ControllerId.Equals(e.ControllerId))
      {
        return;
      }

      this.safeMonitoringEnabled = e.NewMonitoringState;
      this.SetMaterials();
    }

    /// <summary>
    /// With monitoring on, edges use the stopping material when StopAtBoundaries is set, otherwise
    /// the protected-alarm or working-alarm material. Surfaces use the protected or working-alarm
    /// material depending on IsProtectedSpace. With monitoring off, both use the ignored materials
    /// whatever the flags say. Edge material goes on the space component and surface material on
    /// the block, each set only when it differs from the current one.
    /// </summary>
    private void SetMaterials()
    {
      ISafetySpaceDto spaceDto = this.spaceAppService.GetSpaceDto(this.SpaceNumber, this.ControllerId);
      ISafetySpaceStoppingDto stoppingDto = this.spaceAppService.GetSpaceStoppingDto(
        this.SpaceNumber,
        this.ControllerId);

      IMaterial edgesMaterial;
      IMaterial surfaceMaterial;

      if (this.safeMonitoringEnabled)
      {
        edgesMaterial = stoppingDto.StopAtBoundaries
          ? this.spaceMaterials.StoppingSpaceEdgesMaterial
          : spaceDto.IsProtectedSpace
            ? this.spaceMaterials.ProtectedAlarmSpaceEdgesMaterial
            : this.spaceMaterials.WorkingAlarmSpaceEdgesMaterial;

        surfaceMaterial = spaceDto.IsProtectedSpace
          ? this.spaceMaterials.ProtectedSpaceSurfaceMaterial
          : this.spaceMaterials.WorkingAlarmSpaceSurfaceMaterial;
      }
      else
      {
        edgesMaterial = this.spaceMaterials.IgnoredSpaceEdgesMaterial;
        surfaceMaterial = this.spaceMaterials.IgnoredSpaceSurfaceMaterial;
      }

      if (!Equals(this.SpaceComponent.GetMaterial(), edgesMaterial))
      {
        this.SpaceComponent.SetMaterial(edgesMaterial);
      }

      if (!Equals(this.Block.GetMaterial(), surfaceMaterial))
      {
        this.Block.SetMaterial(surfaceMaterial);
      }

      this.renderService.RequestRender();
    }

    /// <summary>
    /// After re-attaching, the component is rebuilt and its materials are applied again.
    /// </summary>
    private void SetSimComponentReference(SpaceReferenceSystem referenceSystem)
    {
      this.SpaceComponent.AttachToReferenceNode(referenceSystem);

      this.SpaceComponent.Rebuild();
      this.SetMaterials();
    }

    /// <summary>
    /// The sender is expected to be the space DTO. Only Activation Off disposes the adapter; other
    /// activation values leave it in place.
    /// </summary>
    private void SpaceAppServiceActivationChanged(object sender, SpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!(sender is ISafetySpaceDto spaceDto))
      {
        return;
      }

      if (spaceDto.Activation == SpaceActivation.Off)
      {
        this.Dispose();
      }
    }

    private void SpaceAppServiceIsProtectedSpaceChanged(object sender, SpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.spaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.SetMaterials();
    }

    /// <summary>
    /// Any range type other than Cartesian disposes this adapter; the space itself is not removed.
    /// </summary>
    private void SpaceAppServiceRangeTypeChanged(object sender, SpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!(sender is ISafetySpaceDto spaceDto))
      {
        return;
      }

      if (spaceDto.RangeType != SpaceRangeType.Cartesian)
      {
        this.Dispose();
      }
    }

    private void SpaceAppServiceStopAtBoundariesChanged(object sender, SpaceEventArgs e)
    {
      if (!e.ControllerId.Equals(this.ControllerId) || e.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      if (!this.spaceAppService.EvaluateOption(this.ControllerId))
      {
        return;
      }

      this.SetMaterials();
    }

    /// <summary>
    /// Draws the 12 edges of the box in the block's local frame, then moves them by the block
    /// transform so the lines follow the block. Example: lengths 300, 200 and 100 give bottom
    /// corners (0,0,0), (0,200,0), (300,200,0) and (300,0,0), and the same four corners at z 100 on
    /// top.
    /// </summary>
    private void UpdateLineSet()
    {
      ISafetySpaceCartesianSizeDto sizeDto = this.cartesianSpaceAppService.GetCartesianSpaceSizeDto(
        this.SpaceNumber,
        this.ControllerId);

      // Old lines are cleared first, so each call replaces the edges rather than adding to them.
      this.GeometryFeature.ClearGeometry();

      Matrix matrix = this.Block.GetTransformationMatrix();

      var edgeFirstCoordinates = new[]
      {
        new Vector3(0, 0, 0),
        new Vector3(0, sizeDto.YMax.Value - sizeDto.YMin.Value, 0),
        new Vector3(sizeDto.XMax.Value - sizeDto.XMin.Value, sizeDto.YMax.Value - sizeDto.YMin.Value, 0),
        new Vector3(sizeDto.XMax.Value - sizeDto.XMin.Value, 0, 0)
      };

      var edgeSecondCoordinates = new[]
      {
        new Vector3(0, 0, sizeDto.ZMax.Value - sizeDto.ZMin.Value),
        new Vector3(0, sizeDto.YMax.Value - sizeDto.YMin.Value, sizeDto.ZMax.Value - sizeDto.ZMin.Value),
        new Vector3(sizeDto.XMax.Value - sizeDto.XMin.Value, sizeDto.YMax.Value - sizeDto.YMin.Value, sizeDto.ZMax.Value - sizeDto.ZMin.Value),
        new Vector3(sizeDto.XMax.Value - sizeDto.XMin.Value, 0, sizeDto.ZMax.Value - sizeDto.ZMin.Value)
      };

      var edgeFirstTransformedCoordinates = new Vector3[edgeFirstCoordinates.Length];
      var edgeSecondTransformedCoordinates = new Vector3[edgeSecondCoordinates.Length];

      for (var i = 0; i < edgeFirstCoordinates.Length; i++)
      {
        edgeFirstTransformedCoordinates[i] = Matrix.Transform(matrix, edgeFirstCoordinates[i]);
        edgeSecondTransformedCoordinates[i] = Matrix.Transform(matrix, edgeSecondCoordinates[i]);
      }

      ILineSet lineSet = this.GeometryFeature.CreateLineSet();

      // A polyline through four corners draws three sides; the extra line from the first corner to
      // the last closes the rectangle.
      lineSet.AddPolyline(edgeFirstTransformedCoordinates);
      lineSet.AddLine(
        edgeFirstTransformedCoordinates.First(),
        edgeFirstTransformedCoordinates.Last());

      lineSet.AddPolyline(edgeSecondTransformedCoordinates);
      lineSet.AddLine(
        edgeSecondTransformedCoordinates.First(),
        edgeSecondTransformedCoordinates.Last());

      // Joins each bottom corner to the top corner with the same index, giving the four vertical
      // edges.
      for (var i = 0; i < edgeFirstTransformedCoordinates.Length; i++)
      {
        lineSet.AddLine(
          edgeFirstTransformedCoordinates[i],
          edgeSecondTransformedCoordinates[i]);
      }
    }

    /// <summary>
    /// Each object is deleted only if it is still valid, since a user deletion may already have
    /// removed it. Its ObjectInvalidated handler is detached just before the delete, so this
    /// teardown does not reach RepresentationDeleted and remove the space from the configuration.
    /// The references are set to null afterwards.
    /// </summary>
    public void Dispose()
    {
      this.RemoveListeners();

      this.signalSpaceAppearance?.Dispose();
      this.signalSpaceAppearance = null;

      IFeature featureObject = this.GeometryFeature?.VisualObject;
      if (featureObject != null && featureObject.IsValid)
      {
        this.GeometryFeature.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
        this.GeometryFeature.DeleteFeature();
      }

      this.GeometryFeature = null;

      featureObject = this.Block?.VisualObject;
      if (featureObject != null && featureObject.IsValid)
      {
        this.Block.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
        this.Block.DeleteFeature();
      }

      this.Block = null;

      ISimComponent componentObject = this.SpaceComponent?.VisualObject;
      if (componentObject != null && componentObject.IsValid)
      {
        this.SpaceComponent.VisualObject.ObjectInvalidated -= this.RepresentationDeleted;
        this.SpaceComponent.DeleteSimComponent();
      }

      this.SpaceComponent = null;
    }

    /// <summary>
    /// The message is filtered by controller and space number. Only the space component's highlight
    /// flag is changed, and a render is requested.
    /// </summary>
    public void Handle(SpaceListHighlightMessage message)
    {
      if (!message.ControllerId.Equals(this.ControllerId) || message.SpaceNumber != this.SpaceNumber)
      {
        return;
      }

      this.SpaceComponent.IsHighlighted = message.IsHighlighted;
      this.renderService.RequestRender();
    }
  }
}
