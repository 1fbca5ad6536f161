/*
 * A property editor that shows and edits one controller's Cartesian reference position, its
 * mastering settings and the kinematics assigned to reference groups 1 to 3, and that offers a
 * touch-up command per group. SetActiveObjects binds it to a controller by storing controllerId,
 * and SetupSafetyData then loads values from the two option proxies, rebuilds the group
 * collections and re-evaluates the touch-up locks. User edits flow back through the property
 * setters, but reach a service only while a controller is bound and that service's option
 * evaluates true. Service and tracker events come back in through handlers that ignore any other
 * controller, and a null controllerId means nothing is bound, so most members return early on it.
 */
namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel.Composition;
  using System.Data.SqlClient;
  using System.Linq;
  using System.Windows.Input;
  using Caliburn.Micro;
  using Contracts;
  using Contracts.Enums;
  using Contracts.Interfaces;
  using Contracts.ReferencePosition;
  using Overview;
  using TelveVo.UX.Shared;
  using Utils.Commands;
  using Utils.LockConditions;
  using TelveVo.Create3D;
  using Validation;
  using Properties;

  /// <summary>
  /// The MEF export lets the host find this editor among other IPropertyEditor parts, and CanHandle
  /// tells it which selected objects belong here.
  /// </summary>
  [Export(typeof(IPropertyEditor))]
  public class ReferencePositionPropertyEditorViewModel : InputErrorAware, IPropertyEditor, IReloadOnDataChanged
  {
    #region fields

    private readonly IApplication                      application;
    private readonly IAxisTouchUpService               axisTouchUpService;
    private readonly IMasteringAppServiceOptionProxy   masteringAppService;
    private readonly IReferencePositionAppServiceOptionProxy refPosAppService;

    private double cartesianReferencePositionX;
    private string cartesianReferencePositionXUnit;

    private double cartesianReferencePositionY;
    private string cartesianReferencePositionYUnit;

    private double cartesianReferencePositionZ;
    private string cartesianReferencePositionZUnit;

    /// <summary>
    /// Null whenever no controller is bound. Every event handler compares it with the event's
    /// ControllerId, so events for other controllers are ignored.
    /// </summary>
    private string                                         controllerId;

    private MasteringTestInput masteringTestInput;

    private MasteringType      masteringType;

    /// <summary>
    /// Created lazily by the TouchUpGroupNClick getters and cached, so the view always gets the
    /// same command instance.
    /// </summary>
    private RelayCommand       touchUpGroup1Click;
    private RelayCommand       touchUpGroup2Click;
    private RelayCommand       touchUpGroup3Click;

    #endregion fields

    /// <summary>
    /// The order of steps matters. The collections must exist before any group is filled, and the
    /// lock conditions must be built before the listeners are attached, because the handlers call
    /// RaiseRequerySuggested on those locks and would hit null references if an event arrived
    /// earlier. The two trackers are only subscribed to and are not kept.
    /// </summary>
    [ImportingConstructor]
    public ReferencePositionPropertyEditorViewModel([Import] IReferencePositionAppServiceOptionProxy    refPosAppService,
                                                    [Import] IOverviewViewModel                         overviewViewModel,
                                                    [Import] IAxisTouchUpService                        axisTouchUpService,
                                                    [Import] IMasteringAppServiceOptionProxy            masteringAppService,
                                                    [Import] IDeviceControllerTracker                   controllerTracker,
                                                    [Import] IKinematicTracker                          kinematicTracker,
                                                    [Import] IApplication                               application)
    {
      this.refPosAppService = refPosAppService;
      OverviewViewModel = overviewViewModel;
      this.axisTouchUpService = axisTouchUpService;
      this.masteringAppService = masteringAppService;
      this.application = application;

      KinematicsGroup1 = new ObservableCollection<KinematicViewModel>();
      KinematicsGroup2 = new ObservableCollection<KinematicViewModel>();
      KinematicsGroup3 = new ObservableCollection<KinematicViewModel>();

      SetupLockConditions();
      SetupEventListeners(controllerTracker, kinematicTracker);
    }

    #region public members

    /// <summary>
    /// A designator binds the editor to its controller and loads that controller's data before the
    /// overview receives the context. Any other item unbinds it: RestoreValidValues runs, then
    /// Cleanup clears controllerId and disposes the group view models, and the overview context is
    /// cleared.
    /// </summary>
    public void SetActiveObjects(object item, IList<INamed> items)
    {
      if (item is IReferencePositionDesignator)
      {
        var referencePositionDesignator = (IReferencePositionDesignator)item;
        controllerId = referencePositionDesignator.ControllerId;
        SetupSafetyData();
        OverviewViewModel.SetControllerContext(controllerId);
      }
      else
      {
        RestoreValidValues();
        Cleanup();
        OverviewViewModel.ClearControllerContext();
      }
    }

    public void Initialize()
    { }

    public bool CanHandle(object obj)
    {
      return obj is IReferencePositionDesignator;
    }

    public void SortProperties(SortOrder sortOrder)
    { }

    public void SetFilter(string filterText)
    { }

    public bool TranslateRotateVisibility { get; set; }

    public bool DefinesName
    {
      get { return true; }
    }

    /// <summary>
    /// Also wired to PlausibilityErrorResolved in SetupEventListeners. The data is reloaded only
    /// when the event is for the bound controller.
    /// </summary>
    public void OnDataChanged(object sender, DataChangedEventArgs eventArgs)
    {
      if (controllerId == null || controllerId != eventArgs.ControllerId)
        return;
      SetupSafetyData();
    }

    /// <summary>
    /// The static Equals boxes both doubles, so assigning NaN over NaN also counts as no change.
    /// When the value differs, the field and the UI notification are always updated, but the
    /// service is written only while the reference-position option evaluates true. Event handlers
    /// also assign through this setter, so a changed incoming value is written back to the service
    /// once.
    /// </summary>
    public double CartesianReferencePositionX
    {
      get { return cartesianReferencePositionX; }
      set
      {
        if (Equals(value, cartesianReferencePositionX))
          return;

        cartesianReferencePositionX = value;
        if (controllerId != null && refPosAppService.EvaluateOption(controllerId))
        {
          refPosAppService.SetCartesianReferencePositionX(value, controllerId);
        }
        NotifyOfPropertyChange(() => CartesianReferencePositionX);
      }
    }

    /// <summary>
    /// The setter is private because units come only from service data, either the DTO or the
    /// validation info, and never from user input.
    /// </summary>
    public string CartesianReferencePositionXUnit
    {
      get { return cartesianReferencePositionXUnit; }
      private set
      {
        if (value == cartesianReferencePositionXUnit)
          return;
        cartesianReferencePositionXUnit = value;
        NotifyOfPropertyChange(() => CartesianReferencePositionXUnit);
      }
    }

    public double CartesianReferencePositionY
    {
      get { return cartesianReferencePositionY; }
      set
      {
        if (Equals(value, cartesianReferencePositionY))
          return;

        cartesianReferencePositionY = value;

        if (controllerId != null && refPosAppService.EvaluateOption(controllerId))
        {
          refPosAppService.SetCartesianReferencePositionY(value, controllerId);
        }
        NotifyOfPropertyChange(() => CartesianReferencePositionY);
      }
    }

    public string CartesianReferencePositionYUnit
    {
      get { return cartesianReferencePositionYUnit; }
      private set
      {
        if (value == cartesianReferencePositionYUnit)
          return;
        cartesianReferencePositionYUnit = value;
        NotifyOfPropertyChange(() => CartesianReferencePositionYUnit);
      }
    }

    public double CartesianReferencePositionZ
    {
      get { return cartesianReferencePositionZ; }
      set
      {
        if (Equals(value, cartesianReferencePositionZ))
          return;
        cartesianReferencePositionZ = value;

        if (controllerId != null && refPosAppService.EvaluateOption(controllerId))
        {
          refPosAppService.SetCartesianReferencePositionZ(value, controllerId);
        }
        NotifyOfPropertyChange(() => CartesianReferencePositionZ);
      }
    }

    public string CartesianReferencePositionZUnit
    {
      get { return cartesianReferencePositionZUnit; }
      private set
      {
        if (value == cartesianReferencePositionZUnit)
          return;
        cartesianReferencePositionZUnit = value;
        NotifyOfPropertyChange(() => CartesianReferencePositionZUnit);
      }
    }

    public ObservableCollection<KinematicViewModel> KinematicsGroup1 { get; }
    public ObservableCollection<KinematicViewModel> KinematicsGroup2 { get; }
    public ObservableCollection<KinematicViewModel> KinematicsGroup3 { get; }

    /// <summary>
    /// Follows the same pattern as the coordinate setters, but it is gated by the mastering option
    /// instead of the reference-position option.
    /// </summary>
    public MasteringTestInput MasteringTestInput
    {
      get { return masteringTestInput; }
      set
      {
        if (Equals(value, masteringTestInput))
          return;
        masteringTestInput = value;
        if (controllerId != null && masteringAppService.EvaluateOption(controllerId))
        {
          masteringAppService.SetMasteringTestInput(value, controllerId);
        }
        NotifyOfPropertyChange(() => MasteringTestInput);
      }
    }

    /// <summary>
    /// MasteringTypeExternalLock reads MasteringType in its predicate, so it is requeried after
    /// every change. The touch-up locks that contain it are requeried by
    /// MasteringAppService_MasteringTypeChanged, not by this setter.
    /// </summary>
    public MasteringType MasteringType
    {
      get { return masteringType; }
      set
      {
        if (Equals(value, masteringType))
          return;

        masteringType = value;

        if (controllerId != null && masteringAppService.EvaluateOption(controllerId))
        {
          masteringAppService.SetMasteringType(value, controllerId);
        }

        NotifyOfPropertyChange(() => MasteringType);
        MasteringTypeExternalLock.RaiseRequerySuggested();
      }
    }

    /// <summary>
    /// Built in SetupLockConditions from two parts: mastering type equal to
    /// MasteringTestExternalPosition, and SimulationLock.
    /// </summary>
    public ILockCondition MasteringTypeExternalLock { get; private set; } 

    public IOverviewViewModel OverviewViewModel { get; }

    public ILockCondition SimulationLock
    {
      get { return SimulationLockCondition.Instance; }
    }

    public ICommand TouchUpGroup1Click
    { get { return touchUpGroup1Click ?? (touchUpGroup1Click = new RelayCommand(TouchUpGroup1, true)); } }

    public ICommand TouchUpGroup2Click
    { get { return touchUpGroup2Click ?? (touchUpGroup2Click = new RelayCommand(TouchUpGroup2, true)); } }

    public ICommand TouchUpGroup3Click
    { get { return touchUpGroup3Click ?? (touchUpGroup3Click = new RelayCommand(TouchUpGroup3, true)); } }

    /// <summary>
    /// There is one lock per reference group. Each one combines SimulationLock,
    /// MasteringTypeExternalLock, current-position validity and coupling-group membership for its
    /// group.
    /// </summary>
    public ILockCondition TouchUpValidGroup1LockCondition { get; private set; }
    public ILockCondition TouchUpValidGroup2LockCondition { get; private set; }
    public ILockCondition TouchUpValidGroup3LockCondition { get; private set; }

    #endregion public members

    #region private

    /// <summary>
    /// The group's used master axes are mapped to robot names and then made distinct, so a robot
    /// contributes one view model however many of its axes are in the group. For example, axes 1
    /// and 2 of robot R1 plus one axis of robot R2 give two entries. Nothing is added while unbound
    /// or while the option is off, so the group stays empty.
    /// </summary>
    private void AddKinematicsToKinematicGroup(ObservableCollection<KinematicViewModel> kinematicGroup, uint referenceGroup)
    {
      if (controllerId == null || !refPosAppService.EvaluateOption(controllerId))
        return;

      var kinematics = refPosAppService.GetUsedMasterAxisDtosOfReferenceGroup(referenceGroup, controllerId)
                                       .Select(axis => refPosAppService.GetRobotName(axis.AxisId, controllerId))
                                       .Distinct();

      foreach (var kinematic in kinematics)
      {
        var kinematicViewModel = new KinematicViewModel(referenceGroup, kinematic, refPosAppService, controllerId);
        kinematicViewModel.ReferenceGroupChanged += ReferenceGroupChanged;
        kinematicGroup.Add(kinematicViewModel);
      }
    }

    /// <summary>
    /// The result is inverted in SetupLockConditions, so false here means the group is locked. When
    /// unbound, the result is false, which keeps all position locks engaged. While a simulation
    /// runs, the residual check is skipped and true is returned.
    /// </summary>
    private bool CanTouchUpGroupOnCurrentPosition(uint referenceGroupNumber)
    {
      if (controllerId == null)
        return false;

      if (application.Simulation.IsRunning)
      {
        // The safetycontroller can't check the residual deviation if a simulation is running
        return true;
      }

      return refPosAppService.EvaluateOption(controllerId) && axisTouchUpService.IsCurrentPositionValidForTouchUp(referenceGroupNumber, controllerId);
    }

    /// <summary>
    /// controllerId is cleared before the view models are disposed. Lock predicates evaluated
    /// afterwards see the editor as unbound.
    /// </summary>
    private void Cleanup()
    {
      controllerId = null;
      DisposeKinematicGroups();
    }

    /// <summary>
    /// After the bound controller disappears, the locks are requeried so the view re-evaluates them
    /// with controllerId null.
    /// </summary>
    private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      Cleanup();
      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// The existing view models are disposed and cleared first. Without this, every rebuild would
    /// append duplicates and leave the old instances subscribed.
    /// </summary>
    private void CreateKinematicGroups()
    {
      DisposeKinematicGroups();
      AddKinematicsToKinematicGroup(KinematicsGroup1, 1);
      AddKinematicsToKinematicGroup(KinematicsGroup2, 2);
      AddKinematicsToKinematicGroup(KinematicsGroup3, 3);
    }

    /// <summary>
    /// Each view model is disposed before its collection is cleared. Once cleared, the references
    /// would be gone and the instances could no longer be disposed.
    /// </summary>
    private void DisposeKinematicGroups()
    {
      foreach (var kinematicViewModel in KinematicsGroup1)
      {
        kinematicViewModel.Dispose();
      }
      foreach (var kinematicViewModel in KinematicsGroup2)
      {
        kinematicViewModel.Dispose();
      }
      foreach (var kinematicViewModel in KinematicsGroup3)
      {
        kinematicViewModel.Dispose();
      }

      KinematicsGroup1.Clear();
      KinematicsGroup2.Clear();
      KinematicsGroup3.Clear();
    }

    /// <summary>
    /// Returns true if any kinematic in the group holds a locked coupling-group lock. An empty
    /// group, or a number outside 1 to 3, returns false.
    /// </summary>
    private bool HasReferenceGroupAnyCouplingGroupAxis(uint referenceGroupNumber)
    {
      switch (referenceGroupNumber)
      {
        case 1:
          return KinematicsGroup1.Any(kinematicViewModel => kinematicViewModel.CouplingGroupLock.IsLocked);
        case 2:
          return KinematicsGroup2.Any(kinematicViewModel => kinematicViewModel.CouplingGroupLock.IsLocked);
        case 3:
          return KinematicsGroup3.Any(kinematicViewModel => kinematicViewModel.CouplingGroupLock.IsLocked);
        default:
          return false;
      }
    }

    /// <summary>
    /// External joint moves change the current position, which CanTouchUpGroupOnCurrentPosition
    /// checks, so the locks are requeried.
    /// </summary>
    private void KinematicTracker_ExternalKinematicJointChanged(object sender, KinematicJointChangedEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// When no kinematic remains, the groups are only disposed. Otherwise all three groups are
    /// rebuilt from the service. The locks are not requeried here.
    /// </summary>
    private void KinematicTracker_KinematicChanged(object sender, KinematicChangedEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      if (!e.IsAnyKinematicAvailable)
      {
        DisposeKinematicGroups();
      }
      else
      {
        CreateKinematicGroups();
      }
    }

    /// <summary>
    /// Robot joint moves affect touch-up position validity in the same way as external joint moves.
    /// </summary>
    private void KinematicTracker_KinematicJointChanged(object sender, KinematicJointChangedEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// The value passes through the MasteringTestInput setter. Its Equals guard stops here when the
    /// value is unchanged; otherwise the same value is written back to the service.
    /// </summary>
    private void MasteringAppService_MasteringTestInputChanged(object sender, MasteringChangedEventArg e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      if (!masteringAppService.EvaluateOption(controllerId))
        return;

      MasteringTestInput = masteringAppService.GetMasteringTestInput(controllerId);
    }

    /// <summary>
    /// After MasteringType is refreshed, the touch-up locks are requeried as well, because each of
    /// them includes MasteringTypeExternalLock.
    /// </summary>
    private void MasteringAppService_MasteringTypeChanged(object sender, MasteringChangedEventArg e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      if (!masteringAppService.EvaluateOption(controllerId))
        return;

      MasteringType = masteringAppService.GetMasteringType(controllerId);
      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// The event arrives in two forms. Without ValidationInfo, the sender carries the data, and a
    /// sender that is not an ICartesianReferencePositionDto is ignored. With ValidationInfo, each
    /// coordinate's validation result is passed to CheckValidationResult under its property name
    /// before the validated values and units are assigned.
    /// </summary>
    private void OnCartesianReferencePositionChanged(object sender, CartesianRefPosEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;

      if (e.ValidationInfo == null)
      {
        // page data changed event
        var cartesianReferencePositionDto = sender as ICartesianReferencePositionDto;
        if (cartesianReferencePositionDto != null)
        {
          CartesianReferencePositionX = cartesianReferencePositionDto.XCoordinate.Value;
          CartesianReferencePositionY = cartesianReferencePositionDto.YCoordinate.Value;
          CartesianReferencePositionZ = cartesianReferencePositionDto.ZCoordinate.Value;

          CartesianReferencePositionXUnit = cartesianReferencePositionDto.XCoordinate.Unit;
          CartesianReferencePositionYUnit = cartesianReferencePositionDto.YCoordinate.Unit;
          CartesianReferencePositionZUnit = cartesianReferencePositionDto.ZCoordinate.Unit;
        }
      }
      else
      {
        // positions have changed and have to be checked
        CheckValidationResult(nameof(CartesianReferencePositionX), e.ValidationInfo.XCoordinateValidation);
        CheckValidationResult(nameof(CartesianReferencePositionY), e.ValidationInfo.YCoordinateValidation);
        CheckValidationResult(nameof(CartesianReferencePositionZ), e.ValidationInfo.ZCoordinateValidation);

        CartesianReferencePositionX = e.ValidationInfo.XCoordinateValidation.ValidatedValue;
        CartesianReferencePositionY = e.ValidationInfo.YCoordinateValidation.ValidatedValue;
        CartesianReferencePositionZ = e.ValidationInfo.ZCoordinateValidation.ValidatedValue;

        CartesianReferencePositionXUnit = e.ValidationInfo.XCoordinateValidation.Unit;
        CartesianReferencePositionYUnit = e.ValidationInfo.YCoordinateValidation.Unit;
        CartesianReferencePositionZUnit = e.ValidationInfo.ZCoordinateValidation.Unit;
      }
    }

    /// <summary>
    /// A change in axis-to-group assignment can change coupling and position validity, so the locks
    /// are requeried. The group collections are not rebuilt here.
    /// </summary>
    private void OnReferenceGroupChanged(object sender, AxisReferenceGroupEventArgs e)
    {
      if (controllerId == null || !controllerId.Equals(e.ControllerId))
        return;
      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// Only the loss of the reference-position option is handled. The editor then unbinds, drops
    /// its view models and requeries the locks. Mastering option changes leave the binding
    /// untouched.
    /// </summary>
    private void OnSafetyOptionsChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
    {
      if (controllerId == null)
        return;

      if (!refPosAppService.EvaluateOption(controllerId))
      {
        controllerId = null;
        DisposeKinematicGroups();
        RequeryTouchUpLockConditions();
      }
    }

    /// <summary>
    /// A kinematic that moves to another group belongs in a different collection, so all three
    /// groups are rebuilt. This also disposes the view model that raised the event.
    /// </summary>
    private void ReferenceGroupChanged(object sender, System.EventArgs e)
    {
      // recreate kinematic groups, sender is no valid input, since it is the changed current kinematic.
      CreateKinematicGroups();
    }

    private void RequeryTouchUpLockConditions()
    {
      TouchUpValidGroup1LockCondition.RaiseRequerySuggested();
      TouchUpValidGroup2LockCondition.RaiseRequerySuggested();
      TouchUpValidGroup3LockCondition.RaiseRequerySuggested();
    }

    /// <summary>
    /// All subscriptions happen once, in the constructor. The plausibility notifier is resolved
    /// from the Caliburn IoC container rather than imported.
    /// </summary>
    private void SetupEventListeners(IDeviceControllerTracker controllerTracker, IKinematicTracker kinematicTracker)
    {
      refPosAppService.CartesianReferencePositionChanged += OnCartesianReferencePositionChanged;
      refPosAppService.AxisReferenceGroupChanged += OnReferenceGroupChanged;

      masteringAppService.MasteringTypeChanged += MasteringAppService_MasteringTypeChanged;
      masteringAppService.MasteringTestInputChanged += MasteringAppService_MasteringTestInputChanged;

      refPosAppService.SafetyOptionsChanged += OnSafetyOptionsChanged;

      controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

      kinematicTracker.KinematicChanged += KinematicTracker_KinematicChanged;
      kinematicTracker.RobotKinematicJointChanged += KinematicTracker_KinematicJointChanged;
      kinematicTracker.ExternalKinematicJointChanged += KinematicTracker_ExternalKinematicJointChanged;

      IoC.Get<IPlausibilityErrorCorrectionNotifier>().PlausibilityErrorResolved += OnDataChanged;
    }

    /// <summary>
    /// Every predicate is a lambda that reads the current state only when a requery happens. That
    /// is why handlers must call RaiseRequerySuggested after changing anything the lambdas read.
    /// SimulationLock appears in each group list both directly and inside
    /// MasteringTypeExternalLock.
    /// </summary>
    private void SetupLockConditions()
    {
      var masteringTypeLock = new LockCondition(lc => MasteringType == MasteringType.MasteringTestExternalPosition, Resources.LockMasteringTypeExternal);
      MasteringTypeExternalLock = new OrComposedLockCondition(new List<ILockCondition>() { masteringTypeLock, SimulationLock });

      var validPositionLock1 = new LockCondition(lc => !CanTouchUpGroupOnCurrentPosition(1), Resources.LockTouchUpPosition);
      var validPositionLock2 = new LockCondition(lc => !CanTouchUpGroupOnCurrentPosition(2), Resources.LockTouchUpPosition);
      var validPositionLock3 = new LockCondition(lc => !CanTouchUpGroupOnCurrentPosition(3), Resources.LockTouchUpPosition);

      var couplingGroupLock1 = new LockCondition(lc => HasReferenceGroupAnyCouplingGroupAxis(1), Resources.LockTouchUpCoupleGroup);
      var couplingGroupLock2 = new LockCondition(lc => HasReferenceGroupAnyCouplingGroupAxis(2), Resources.LockTouchUpCoupleGroup);
      var couplingGroupLock3 = new LockCondition(lc => HasReferenceGroupAnyCouplingGroupAxis(3), Resources.LockTouchUpCoupleGroup);

      var lockConditions1 = new List<ILockCondition> { SimulationLock, MasteringTypeExternalLock, validPositionLock1, couplingGroupLock1 };
      var lockConditions2 = new List<ILockCondition> { SimulationLock, MasteringTypeExternalLock, validPositionLock2, couplingGroupLock2 };
      var lockConditions3 = new List<ILockCondition> { SimulationLock, MasteringTypeExternalLock, validPositionLock3, couplingGroupLock3 };

      TouchUpValidGroup1LockCondition = new OrComposedLockCondition(lockConditions1);
      TouchUpValidGroup2LockCondition = new OrComposedLockCondition(lockConditions2);
      TouchUpValidGroup3LockCondition = new OrComposedLockCondition(lockConditions3);
    }

    /// <summary>
    /// Expects controllerId to be set. The mastering block and the Cartesian block are loaded
    /// independently, each only if its own option evaluates true. The groups are rebuilt in either
    /// case, but they stay empty when the reference-position option is off.
    /// </summary>
    private void SetupSafetyData()
    {
      if (masteringAppService.EvaluateOption(controllerId))
      {
        MasteringType = masteringAppService.GetMasteringType(controllerId);
        MasteringTestInput = masteringAppService.GetMasteringTestInput(controllerId);
      }
      if (refPosAppService.EvaluateOption(controllerId))
      {
        var cartesianReferencePositionDto = refPosAppService.GetCartesianReferencePositionDto(controllerId);
        CartesianReferencePositionX = cartesianReferencePositionDto.XCoordinate.Value;
        CartesianReferencePositionY = cartesianReferencePositionDto.YCoordinate.Value;
        CartesianReferencePositionZ = cartesianReferencePositionDto.ZCoordinate.Value;

        CartesianReferencePositionXUnit = cartesianReferencePositionDto.XCoordinate.Unit;
        CartesianReferencePositionYUnit = cartesianReferencePositionDto.YCoordinate.Unit;
        CartesianReferencePositionZUnit = cartesianReferencePositionDto.ZCoordinate.Unit;
      }
      
      CreateKinematicGroups();
      RequeryTouchUpLockConditions();
    }

    /// <summary>
    /// The axis touch-up runs first. For group 1 only, if the option holds, the flange position in
    /// world coordinates is then written as the Cartesian reference position. The writes go
    /// straight to the service, and this view model's own coordinate properties are not assigned
    /// here.
    /// </summary>
    private void TouchUpGroup1(object obj)
    {
      if (controllerId == null)
        return;
      axisTouchUpService.TouchUpReferencePosition(1, controllerId);
      if (!refPosAppService.EvaluateOption(controllerId))
        return;

      var currentPosition = IoC.Get<IRobotPositionProvider>().GetFlangePositionInWorld(controllerId);
      refPosAppService.SetCartesianReferencePositionX(currentPosition.X, controllerId);
      refPosAppService.SetCartesianReferencePositionY(currentPosition.Y, controllerId);
      refPosAppService.SetCartesianReferencePositionZ(currentPosition.Z, controllerId);
    }

    /// <summary>
    /// Group 2 touches up its axes only. No Cartesian position is written.
    /// </summary>
    private void TouchUpGroup2(object obj)
    {
      if (controllerId == null)
        return;
      axisTouchUpService.TouchUpReferencePosition(2, controllerId);
    }

    /// <summary>
    /// Group 3 matches group 2: it performs the axis touch-up only.
    /// </summary>
    private void TouchUpGroup3(object obj)
    {
      if (controllerId == null)
        return;
      axisTouchUpService.TouchUpReferencePosition(3, controllerId);
    }

    #endregion private
  }
}
