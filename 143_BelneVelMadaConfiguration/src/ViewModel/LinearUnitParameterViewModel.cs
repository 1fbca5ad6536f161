/*
 * Edits the linear-unit settings of a kinematic machine: the axis-1 and flange frames, the axis-1
 * soft bounds, the gear-ratio numerator, the carriage and rack orientation flags, and the chosen
 * pedestal. The constructor borrows the transformation, gear-ratio and soft-bound child view
 * models from KinematicMachineViewModel and subscribes to their change events and to optional cell
 * events. Frame changes, cell geometry changes and active-device changes all flow into
 * UpdateTransformationProperties. Soft-bound changes flow into UpdateCarriagePosition, and the two
 * orientation flags set the numerator's sign through UpdateMotorRatioN. Save writes the children
 * and the two flags back, and Dispose removes every handler the constructor and
 * InitializePedestals attached. LinearUnitParameterViewModelCaptions resolves each UI caption
 * through the injected resource function.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.View;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// Provides view model parameters for a <see cref="ILinearUnit"/>.
    /// </summary>
    public class LinearUnitParameterViewModel : PropertyViewModel, IDisposable
    {
        #region constants, fields

        /// <summary>
        /// Angles in degrees that RobotPositions returns when no pedestal is selected. The rotate
        /// commands step through this list by index.
        /// </summary>
        private readonly IList<double> defaultPositions = new List<double>{0, 45, 60, 90, 120, 135, 180, 225, 240, 270, 300, 315};
        private readonly ICellServices cellServices;
        private readonly TransformationViewModel externalKinematicTransformationParameters;
        private readonly FrameParameterViewModel frameAxis1;
        private readonly FrameParameterViewModel frameFlange;
        private readonly ILinearUnitConfigurationService linearUnitConfigurationService;
        private readonly KinematicMachineViewModel machineModel;
        private readonly DividerParameterViewModel rootNodeMotorAxisGearRatio;
        private readonly SoftBoundsParameterViewModel softBounds;
        /// <summary>
        /// Derived from the axis-1 soft bounds by UpdateCarriagePosition. It is 0 for bounds that
        /// are symmetric around zero, -1 when the lower bound is 0, and +1 when the upper bound is
        /// 0.
        /// </summary>
        private double carriagePosition;
        /// <summary>
        /// Working value of the carriage orientation. It is compared with the stored CarOrientation
        /// property by IsDirty and written back only by Save.
        /// </summary>
        private bool carriageRotated;
        private IExternalKinematicMachineParameters configuration;
        private bool disposed;
        private bool easter;
        private bool hasUnknownLinearUnitTransformation;
        private bool isRobRootKinematic;
        private ViewPerspective perspective;
        /// <summary>
        /// Working value of the rack side. It is compared with the stored RackPosition property by
        /// IsDirty and written back only by Save.
        /// </summary>
        private bool rackSwitched;
        private double robotRotation;
        private double robotPosition;
        private LinearUnitPedestalViewModel pedestalViewModel;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearUnitParameterViewModel"/> class.
        /// </summary>
        /// <param name="machineModel"> The kinematic machine view model</param>
        /// <param name="atomsServices"> Provides access to the atoms cell services. </param>
        /// <param name="resolveResource"> Provides user interface captions.</param>
        /// <param name="canParameterEditCondition"> The condition for editing parameter view models.</param>
        public LinearUnitParameterViewModel(
            [NotNull] KinematicMachineViewModel machineModel, 
            IAtomsServices atomsServices,
            Func<string, string> resolveResource,
            LockCondition canParameterEditCondition)
            : base(machineModel.DomainObject, machineModel.ServiceProvider, resolveResource, canParameterEditCondition)
        {
            this.machineModel = machineModel;
            if (machineModel == null)
            {
                throw new ArgumentNullException("machineModel");
            }

            // Each of the three child view models is required, because later code dereferences
            // them without further checks.
            externalKinematicTransformationParameters = machineModel.ExternalKinematicTransformationParameters;
            if (externalKinematicTransformationParameters == null)
            {
                throw new InvalidOperationException("No transformations parameters for machine.");
            }

            rootNodeMotorAxisGearRatio = machineModel.RootNodeMotorAxisGearRatio;
            if (rootNodeMotorAxisGearRatio == null)
            {
                throw new InvalidOperationException("No motor axis gear ratio parameters for machine.");
            }

            softBounds = machineModel.SoftBoundsViewModel;
            if (softBounds == null)
            {
                throw new InvalidOperationException("No soft bounds parameters for machine.");
            }

            // Supplies the pedestal lists, the current configuration and the carriage-rotation
            // support flag used below.
            this.linearUnitConfigurationService = this.machineModel.DomainObject.GetService<IMadaServicesFactory>().GetLinearUnitConfigurationProvider(machineModel.DomainObject);

            Captions = new LinearUnitParameterViewModelCaptions(ResolveResource);
            // The first transformation item is used as the axis-1 frame and the second as the
            // flange frame. A different item type makes the cast throw. Both subscriptions make
            // any frame edit rerun UpdateTransformationProperties.
            frameAxis1 = (FrameParameterViewModel) externalKinematicTransformationParameters.Items[0];
            frameAxis1.PropertyChanged += OnPropertyChanged;
            frameFlange = (FrameParameterViewModel) externalKinematicTransformationParameters.Items[1];
            frameFlange.PropertyChanged += OnPropertyChanged;
            // First throws if the axis-1 frame has no item named "Z". CalculateZ later adds
            // pedestal height differences to this item.
            ZValue = frameAxis1.FrameItems.First(f => f.Name == "Z");

            // atomsServices may be null. In that case cellServices stays null, no cell events are
            // handled, and Dispose skips the unsubscription.
            if (atomsServices != null)
            {
                cellServices = atomsServices.GetCellServices(atomsServices.TheCell);
                cellServices.GeometricChanged += OnGeometricChanged;
                cellServices.CellActiveDevicesChanged += OnActiveDeviceChanged;
            }

            // Edits to either bound of the first soft-bound pair recompute CarriagePosition.
            SoftBoundsAxis1 = (SoftBoundPairViewModel) softBounds.Items[0];
            SoftBoundsAxis1.LowerSoftBound.PropertyChanged += OnSoftboundPropertyChanged;
            SoftBoundsAxis1.UpperSoftBound.PropertyChanged += OnSoftboundPropertyChanged;

            // init default value
            rackSwitched = GetSavedRackSwitchedValue();
            // Both flags start from the values stored on the domain object, so IsDirty begins
            // false for them.
            carriageRotated = GetSavedCarriageRotatedValue();

            GroupKey = "LinearUnitConfig";
            ResourceKey = "LinearUnitConfig";
            // This starting value is overwritten by UpdateCarriagePosition below, unless the
            // computed value is close enough for the setter to skip it.
            carriagePosition = 0.527710843373494;
            SupportsCarriageRotation = linearUnitConfigurationService.SupportsCarriageRotation;
            // Without carriage rotation support the flags are pinned to rack not switched and
            // carriage rotated. IsDirty can then report true if the stored values differ.
            if (!SupportsCarriageRotation)
            {
                rackSwitched = false;
                carriageRotated = true;
            }

            // Order matters: UpdateTransformationProperties sets IsRobRootKinematic, which
            // InitializePedestals passes to the pedestal view model. The commands are created
            // last.
            UpdateTransformationProperties();
            InitializePedestals();
            UpdateCarriagePosition();
            RotateRobotClockWiseCommand = new RelayCommand(RotateRobotClockWise);
            RotateRobotCounterClockWiseCommand = new RelayCommand(RotateRobotCounterClockWise);
            ImportCommand = new RelayCommand(Import);
            ExportCommand = new RelayCommand(Export);
        }

        #region properties

        /// <summary>
        /// Gets the captions for user interface.
        /// </summary>
        public LinearUnitParameterViewModelCaptions Captions { get; private set; }

        /// <summary>
        /// Gets or sets the carriage position.
        /// </summary>
        /// <value>
        /// The carriage position.
        /// </value>
        public double CarriagePosition
        {
            get
            {
                return carriagePosition;
            }
            set
            {
                // Changes within DoubleUtil tolerance are ignored, so no notification is raised
                // for them.
                if (DoubleUtil.AreClose(carriagePosition, value))
                {
                    return;
                }

                carriagePosition = value;
                FirePropertyChanged(() => CarriagePosition);
            }
        }

        //We rotate the carriage by default. When rotated, the rack automatically ends on the other side.
        public bool CarriageRotated
        {
            // Reads as true whenever rotation is unsupported, whatever the field holds.
            get { return !SupportsCarriageRotation || carriageRotated; }
            set
            {
                if (carriageRotated == value)
                {
                    return;
                }

                carriageRotated = value;
                // Changing the flag recomputes the sign of the gear-ratio numerator and raises the
                // related notifications. The setter raises no notification of its own.
                UpdateMotorRatioN();
            }
        }

        /// <summary>
        /// Set by UpdateTransformationProperties when the flange B angle lies within 1e-6 of a
        /// fixed constant.
        /// </summary>
        public bool Easter
        {
            get
            {
                return easter;
            }

            private set
            {
                if (easter == value)
                {
                    return;
                }

                easter = value;
                FirePropertyChanged(() => Easter);
            }
        }

        /// <summary>
        /// Gets the command used to export a <see cref="LinearUnitParameterViewModel"/>.
        /// </summary>
        public ICommand ExportCommand { get; private set; }

        public FrameParameterViewModel FrameAxis1
        {
            get
            {
                return frameAxis1;
            }
        }

        public FrameParameterViewModel FrameFlange
        {
            get
            {
                return frameFlange;
            }
        }

        /// <summary>
        /// Gets a value indicating whether linear unit has a transformation that is not supported by the live linear unit yet.
        /// </summary>
        /// <value>
        /// <c>true</c> if the transformation of the linear unit is unknown; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnknownLinearUnitTransformation
        {
            get
            {
                return hasUnknownLinearUnitTransformation;
            }

            private set
            {
                if (hasUnknownLinearUnitTransformation == value)
                {
                    return;
                }
                hasUnknownLinearUnitTransformation = value;
                FirePropertyChanged(() => HasUnknownLinearUnitTransformation);
            }
        }

        /// <summary>
        /// Gets the command used to import a <see cref="LinearUnitParameterViewModel"/> from file.
        /// </summary>
        public ICommand ImportCommand { get; }

        public override bool IsDirty
        {
            get
            {
                // Compares the local flag fields with what the Get*Saved* methods read from the
                // domain object, so toggling a flag twice leaves the view model clean again.
                return
                    externalKinematicTransformationParameters.IsDirty ||
                    rootNodeMotorAxisGearRatio.IsDirty ||
                    softBounds.IsDirty ||
                    (carriageRotated != GetSavedCarriageRotatedValue()) ||
                    (rackSwitched != GetSavedRackSwitchedValue()) ||
                    PedestalViewModel.IsDirty;
            }
        }

        public LinearUnitPedestalViewModel PedestalViewModel
        {
            get { return pedestalViewModel; }
            set
            {
                if (Equals(value, pedestalViewModel))
                {
                    return;
                }
                pedestalViewModel = value;
                FirePropertyChanged(() => PedestalViewModel);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is a root node kinematic.
        /// </summary>
        /// <value>
        /// <c>true</c> if there is a root node kinematic; otherwise, <c>false</c>.
        /// </value>
        public bool IsRobRootKinematic
        {
            get
            {
                return isRobRootKinematic;
            }

            set
            {
                if (isRobRootKinematic == value)
                {
                    return;
                }
                isRobRootKinematic = value;
                FirePropertyChanged(() => IsRobRootKinematic);
            }
        }

        public override bool IsVisible
        {
            get
            {
                // Visible only when AccessRightsManager reports the one specific tool from
                // KnownTools as the current tool.
                return AccessRightsManager.CurrentTool == KnownTools.WorkVisual;
            }
        }

        public bool IsMotorRatioPositive
        {
            get
            {
                // Zero counts as positive.
                return (rootNodeMotorAxisGearRatio.Value.N >= 0);
            }
        }

        public ViewPerspective Perspective
        {
            get
            {
                return perspective;
            }

            set
            {
                if (perspective == value)
                {
                    return;
                }
                perspective = value;
                FirePropertyChanged(() => Perspective);
            }
        }

        //We rotate the rack by default. When rotated, the carriage automatically ends on the other side.
        public bool RackSwitched
        {
            get
            {
                return rackSwitched;
            }

            set
            {
                if (rackSwitched == value)
                {
                    return;
                }

                rackSwitched = value;
                UpdateMotorRatioN();
            }
        }

        /// <summary>
        /// Gets or sets the robot position.
        /// </summary>
        /// <value>
        /// The robot position.
        /// </value>
        public double RobotPosition
        {
            get
            {
                return robotPosition;
            }

            set
            {
                // Setting a position rewrites both frames through SetRotationValue. If those
                // frames raise PropertyChanged, UpdateTransformationProperties then reassigns
                // robotPosition from the flange B angle.
                if (DoubleUtil.AreClose(value, robotPosition))
                {
                    return;
                }

                robotPosition = value;
                SetRotationValue(value);

                FirePropertyChanged(() => RobotPosition);
            }
        }

        /// <summary>
        /// Gets or sets the robot rotation.
        /// </summary>
        /// <value>
        /// The robot rotation.
        /// </value>
        public double RobotRotation
        {
            get
            {
                return robotRotation;
            }

            private set
            {
                // Only UpdateTransformationProperties sets this, mirroring the raw flange B angle.
                // RobotPosition holds the same angle after ConvertAngleTo360.
                if (DoubleUtil.AreClose(robotRotation, value))
                {
                    return;
                }

                robotRotation = value;
                FirePropertyChanged(() => RobotRotation);
            }
        }

        /// <summary>
        /// Gets the command that rotates the robot clockwise to the previous position.
        /// </summary>
        public ICommand RotateRobotClockWiseCommand { get; private set; }

        /// <summary>
        /// Gets the command that rotates the robot counterclockwise to the next position.
        /// </summary>
        public ICommand RotateRobotCounterClockWiseCommand { get; private set; }

        public bool SupportsCarriageRotation { get; }

        /// <summary>
        /// Keeps the frame Z shifted by the change in pedestal height. For example, moving from a
        /// 500 pedestal to an 800 pedestal adds 300 to Z.
        /// </summary>
        private void CalculateZ(int oldHeight, int newHeight)
        {
            int difference = newHeight - oldHeight;

            ZValue.Value += difference;
        }

        public SoftBoundPairViewModel SoftBoundsAxis1 { get; }

        public FrameItem ZValue { get; }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Only releases event subscriptions. There is no unmanaged state.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the value of property.
        /// </summary>
        /// <returns>Value.</returns>
        public override object GetValue()
        {
            // Returns null. The edited state is exposed through the individual properties and
            // child view models instead.
            return null;
        }

        /// <summary>
        /// Saves the value changes to the domain object.
        /// </summary>
        public override void Save()
        {
            // Writes each child view model first, then the two flags through the save helpers,
            // which skip unchanged values, then the pedestal. Raising IsDirty last lets bindings
            // recompare against the newly stored values.
            externalKinematicTransformationParameters.Save();
            rootNodeMotorAxisGearRatio.Save();
            softBounds.Save();
            SaveRackOnBottomValue(rackSwitched);
            SaveCarriageRotatedValue(carriageRotated);
            PedestalViewModel.Save();
            FirePropertyChanged(() => IsDirty);
            RaiseIsDirtyChanged();
        }

        internal void ForceNegativeMotorRatioN()
        {
            // Toggling CarriageRotated makes UpdateMotorRatioN rewrite the numerator with the
            // opposite sign. ForcePositiveMotorRatioN below mirrors this for negative values.
            if (rootNodeMotorAxisGearRatio.Value.N > 0)
            {
                CarriageRotated = !CarriageRotated;
            }
        }

        internal void ForcePositiveMotorRatioN()
        {
            if (rootNodeMotorAxisGearRatio.Value.N < 0)
            {
                CarriageRotated = !CarriageRotated;
            }
        }

        #endregion

        #region dispose

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag prevents a second call from unsubscribing again. Handlers are
            // removed only when disposing is true.
            if (!disposed)
            {
                if (disposing)
                {
                    frameAxis1.PropertyChanged -= OnPropertyChanged;
                    frameFlange.PropertyChanged -= OnPropertyChanged;

                    if (cellServices != null)
                    {
                        cellServices.GeometricChanged -= OnGeometricChanged;
                        cellServices.CellActiveDevicesChanged -= OnActiveDeviceChanged;
                    }

                    SoftBoundsAxis1.LowerSoftBound.PropertyChanged -= OnSoftboundPropertyChanged;
                    SoftBoundsAxis1.UpperSoftBound.PropertyChanged -= OnSoftboundPropertyChanged;
                    if (PedestalViewModel != null)
                    {
                        PedestalViewModel.PedestalChanged -= OnSelectedPedestalChanged;
                    }
                }
            }

            // Set on every call, including when disposing is false.
            disposed = true;
        }

        #endregion

        private void Export(object obj)
        {
            SaveFileDialog sfd = new SaveFileDialog
                                            {
                                                DefaultExt = ".xml",
                                                Filter = "XML documents (.xml)|*.xml"
                                            };

            // ShowDialog returns a nullable bool, and both cancel (false) and closing without a
            // result (null) abort the export.
            bool? result = sfd.ShowDialog();
            if (result != true)
            {
                return;
            }

            LinearUnitImportExport.Export(sfd.FileName, this);
        }

        private Frame GetDefaultAxis1Frame()
        {
            Frame axis1Frame = new Frame();

            // Produces the fixed axis-1 orientation that IsKnownTransformation accepts (A 0, B
            // -90, C 0) while keeping the current translation.
            axis1Frame.A = 0;
            axis1Frame.B = -90;
            axis1Frame.C = 0;
            axis1Frame.X = frameAxis1.Value.X;
            axis1Frame.Y = frameAxis1.Value.Y;
            axis1Frame.Z = frameAxis1.Value.Z;

            return axis1Frame;
        }

        private Frame GetDefaultFlangeFrame(double flangeB)
        {
            Frame flangeFrame = new Frame();

            // Produces the flange orientation IsKnownTransformation accepts (A -90, C -90). Only B
            // varies, and it carries the robot rotation.
            flangeFrame.A = -90;
            flangeFrame.B = flangeB;
            flangeFrame.C = -90;
            flangeFrame.X = frameFlange.Value.X;
            flangeFrame.Y = frameFlange.Value.Y;
            flangeFrame.Z = frameFlange.Value.Z;

            return flangeFrame;
        }

        private bool GetSavedCarriageRotatedValue()
        {
            // The stored flag is inverted. A missing CarOrientation property reads as not rotated,
            // and a stored false reads as rotated.
            return machineModel.DomainObject.PropertiesRoot.ContainsProperty("CarOrientation") && !machineModel.DomainObject.PropertiesRoot.GetValue<bool>("CarOrientation");
        }

        private bool GetSavedRackSwitchedValue()
        {
            // The stored RackPosition is inverted as well. When it is absent, the current gear
            // ratio decides: a numerator N of 0 or more reads as switched.
            if (machineModel.DomainObject.PropertiesRoot.ContainsProperty("RackPosition"))
            {
                return !machineModel.DomainObject.PropertiesRoot.GetValue<bool>("RackPosition");
            }

            return IsMotorRatioPositive;
        }

        private void Import(object obj)
        {
            OpenFileDialog ofd = new OpenFileDialog
                                            {
                                                DefaultExt = ".xml",
                                                Filter = "XML documents (.xml)|*.xml"
                                            };

            bool? result = ofd.ShowDialog();
            if (result != true)
            {
                return;
            }

            // Dialog handling matches Export. LinearUnitImportExport receives this instance to
            // apply the file contents.
            LinearUnitImportExport.Import(ofd.FileName, this);
        }

        /// <summary>
        /// These three handlers ignore their arguments and simply refresh the values derived from
        /// the frames.
        /// </summary>
        private void OnGeometricChanged(object sender, ListChangedEventArgs e)
        {
            UpdateTransformationProperties();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateTransformationProperties();
        }

        private void OnActiveDeviceChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<BelneVel.Atoms.Device.IActiveDevice> e)
        {
            UpdateTransformationProperties();
        }

        private void OnSoftboundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCarriagePosition();
        }

        private void RotateRobotClockWise(object obj)
        {
            // Steps to the previous entry of RobotPositions, wrapping from the first entry to the
            // last. IndexOf needs an exact double match. If the current angle is not in the list,
            // IndexOf yields -1, the index becomes -2, and the last entry is chosen.
            var angle = LinearUnitViewHelper.ConvertAngleTo360(RobotPosition);
            var indexOfSelectedItem = RobotPositions.IndexOf(angle) - 1;
            SetRotationValue(
                RobotPositions[indexOfSelectedItem < 0 ? RobotPositions.Count - 1 : indexOfSelectedItem % RobotPositions.Count]);
        }

        private void RotateRobotCounterClockWise(object obj)
        {
            var angle = LinearUnitViewHelper.ConvertAngleTo360(RobotPosition);
            // Steps to the next entry, wrapping from the last entry to the first. An angle missing
            // from the list gives index 0, so the first entry is chosen.
            var indexOfSelectedItem = RobotPositions.IndexOf(angle) + 1;
            SetRotationValue(RobotPositions[indexOfSelectedItem > RobotPositions.Count - 1 ? 0 : indexOfSelectedItem]);
        }

        private void SaveCarriageRotatedValue(bool carriageRotatedValue)
        {
            // Writes only when the value differs from what is read back. Because the read inverts
            // the stored flag, it stores !carriageRotatedValue.
            if (GetSavedCarriageRotatedValue() == carriageRotatedValue)
            {
                return;
            }
            machineModel.DomainObject.PropertiesRoot.SetValue("CarOrientation", !carriageRotatedValue);
        }

        private void SaveRackOnBottomValue(bool rackOnBottomValue)
        {
            if (GetSavedRackSwitchedValue() == rackOnBottomValue)
            {
                return;
            }
            // Stored inverted, matching the inversion in GetSavedRackSwitchedValue.
            machineModel.DomainObject.PropertiesRoot.SetValue("RackPosition", !rackOnBottomValue);
        }

        private void SetRotationValue(double position)
        {
            // The angle passed in goes through ConvertAngleTo180 and then becomes the flange B
            // angle. Both frames are reset to the default orientation, so the result always passes
            // IsKnownTransformation.
            var angle = LinearUnitViewHelper.ConvertAngleTo180(position);
            frameFlange.Value = GetDefaultFlangeFrame(angle);
            frameAxis1.Value = GetDefaultAxis1Frame();
        }

        private void InitializePedestals()
        {
            // Falls back to the full pedestal list when the service offers no specific pedestals.
            var pedestals = linearUnitConfigurationService.GetPedestals().ToList();
            if (!pedestals.Any())
            {
                pedestals = linearUnitConfigurationService.GetAllPedestals().ToList();
            }

            this.configuration = this.linearUnitConfigurationService.CreateConfiguration();
            // Matches by height against the configuration's pedestal. If no height matches,
            // currentPedestal is null and the pedestal view model starts without a selection.
            var currentPedestal = pedestals.FirstOrDefault(p => p.Height.Value == this.configuration.Pedestal.Value.Height);
            PedestalViewModel = new LinearUnitPedestalViewModel(pedestals, currentPedestal, IsRobRootKinematic, ResolveResource);
            PedestalViewModel.PedestalChanged += OnSelectedPedestalChanged;
        }

        private void OnSelectedPedestalChanged(object sender, PedestalChangedEventArgs args)
        {
            this.FirePropertyChanged(() => RobotPositions);
            this.FirePropertyChanged(() => RobotPosition);
            // Notifies RobotPositions because that list comes from the selected pedestal. The
            // selection is also forwarded to the machine model.
            machineModel.SelectedPedestal = args.Current;
            // This reads args.Previous.Height, so a change event arriving with no previous
            // pedestal would throw here.
            CalculateZ(args.Previous.Height.Value, args.Current.Height.Value);
        }

        /// <summary>
        /// Gets the robot positions on the linear unit.
        /// </summary>
        public IList<double> RobotPositions
        {
            get
            {
                // Builds a new list on each read from the selected pedestal's positions. Without a
                // pedestal view model or a selection, the shared default list is returned.
                var uc = this.PedestalViewModel != null ? this.PedestalViewModel.CurrentValue : null;
                if (this.PedestalViewModel != null && uc != null)
                {
                    return this.PedestalViewModel.CurrentValue.Positions.Select(p => p.Value).ToList();
                }

                return this.defaultPositions;
            }
        }

        private void UpdateCarriagePosition()
        {
            // Room length is upper minus lower. A zero-length range sets the position to 0 to
            // avoid dividing by zero.
            var roomLength = SoftBoundsAxis1.UpperSoftBound.Value - SoftBoundsAxis1.LowerSoftBound.Value;
            if (DoubleUtil.AreClose(roomLength, 0.0))
            {
                CarriagePosition = 0;
                return;
            }

            // The formula reduces to 1 - 2*upper/length. Bounds -1000..3000 give length 4000 and
            // (2000-3000)/2000 = -0.5. Bounds -2000..2000 give 0.
            var position = (roomLength / 2.0 - SoftBoundsAxis1.UpperSoftBound.Value) / (roomLength / 2.0);

            CarriagePosition = position;
        }

        private void UpdateMotorRatioN()
        {
            // The numerator is assigned only when its sign must change, but all notifications and
            // RaiseIsDirtyChanged fire on every call.
            var currentMotorRatioNumerator = GetCurrentMotorRatioNumerator();
            var currentNumerator = rootNodeMotorAxisGearRatio.Numerator;

            if (currentMotorRatioNumerator != currentNumerator)
            {
                rootNodeMotorAxisGearRatio.Numerator = currentMotorRatioNumerator;
            }

            FirePropertyChanged(() => RackSwitched);
            FirePropertyChanged(() => CarriageRotated);
            FirePropertyChanged(() => SupportsCarriageRotation);
            FirePropertyChanged(() => IsDirty);
            FirePropertyChanged(() => IsMotorRatioPositive);
            RaiseIsDirtyChanged();
        }

        private int GetCurrentMotorRatioNumerator()
        {
            // The sign is positive exactly when one of CarriageRotated and RackSwitched is true.
            // For example, numerator -3 with the carriage rotated and the rack not switched
            // returns 3. If both flags are true, the result is -3.
            int currentNumerator = rootNodeMotorAxisGearRatio.Numerator;

            // Orientation of 'N'
            if (CarriageRotated)
            {
                return RackSwitched ? -System.Math.Abs(currentNumerator) : System.Math.Abs(currentNumerator);
            }
            else
            {
                return RackSwitched ? System.Math.Abs(currentNumerator) : -System.Math.Abs(currentNumerator);
            }
        }

        private void UpdateTransformationProperties()
        {
            // Refreshes every value derived from the frames and the machine. It is called from the
            // constructor and from the frame and cell event handlers.
            HasUnknownLinearUnitTransformation = !IsKnownTransformation();
            RobotRotation = frameFlange.Value.B;
            // Assigns the field directly to bypass the setter, which would call SetRotationValue
            // and rewrite the frames. The notification is then raised by hand.
            robotPosition = LinearUnitViewHelper.ConvertAngleTo360(frameFlange.Value.B);
            FirePropertyChanged("RobotPosition");
            Easter = System.Math.Abs(frameFlange.Value.B - 666.666) < 1e-6;
            // Copied from the machine model on each refresh. InitializePedestals reads it only
            // once.
            this.IsRobRootKinematic = this.machineModel.IsRobRootKinematic;
        }

        private bool IsKnownTransformation()
        {
            // Accepts only the orientations built by GetDefaultAxis1Frame and
            // GetDefaultFlangeFrame, each angle within 1e-6. Flange B is left free because it
            // carries the robot rotation, and translations are not checked.
            if (System.Math.Abs(frameAxis1.Value.A) < 1e-6)
            {
                if (System.Math.Abs(frameAxis1.Value.B - -90) < 1e-6)
                {
                    if (System.Math.Abs(frameAxis1.Value.C) < 1e-6)
                    {
                        if (System.Math.Abs(frameFlange.Value.A - -90) < 1e-6)
                        {
                            return (System.Math.Abs(frameFlange.Value.C - -90) < 1e-6);
                        }
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Provides captions with localization.
    /// </summary>
    public class LinearUnitParameterViewModelCaptions
    {
        private readonly Func<string, string> resolveResource;

        /// <summary>
        /// A null resolver is rejected at once, since every caption getter calls it.
        /// </summary>
        public LinearUnitParameterViewModelCaptions([NotNull] Func<string, string> resolveResource)
        {
            if (resolveResource == null)
            {
                throw new ArgumentNullException("resolveResource");
            }

            this.resolveResource = resolveResource;
        }

        /// <summary>
        /// Each getter resolves its key on every read, with no caching. Some keys differ from the
        /// property names, for example RobotRotation uses robotRotationOnLinearUnit.
        /// </summary>
        public string AdditionalLoad
        {
            get { return resolveResource.Invoke("AdditionalLoad"); }
        }

        public string AddTenderCarriages
        {
            get { return resolveResource.Invoke("AddTenderCarriages"); }
        }

        public string CarriageOrientationCaption
        {
            get { return resolveResource.Invoke("CarriageOrientation"); }
        }

        public string CarriageOrientationNormalCaption
        {
            get { return resolveResource.Invoke("CarriageOrientationNormal"); }
        }

        public string CarriageOrientationRotatedCaption
        {
            get { return resolveResource.Invoke("CarriageOrientationRotated"); }
        }

        public string CarriagePositionCaption
        {
            get { return resolveResource.Invoke("CarriagePosition"); }
        }

        public string CarriagePositionLeftCaption
        {
            get { return resolveResource.Invoke("CarriagePositionLeft"); }
        }

        public string CarriagePositionRightCaption
        {
            get { return resolveResource.Invoke("CarriagePositionRight"); }
        }

        public string ExportLinearUnitCaption
        {
            get { return resolveResource.Invoke("ExportLinearUnit"); }
        }

        public string ImportLinearUnitCaption
        {
            get { return resolveResource.Invoke("ImportLinearUnit"); }
        }

        public string MotorRatioNCaption
        {
            get { return resolveResource.Invoke("MotorRatioN"); }
        }

        public string Pedestal
        {
            get { return resolveResource.Invoke("Pedestal"); }
        }

        public string RobotRotation
        {
            get { return resolveResource.Invoke("robotRotationOnLinearUnit"); }
        }

        public string PerpectiveCaption
        {
            get { return resolveResource.Invoke("Perpective"); }
        }

        public string RackCaption
        {
            get { return resolveResource.Invoke("Rack"); }
        }

        public string RackPosition1
        {
            get { return resolveResource.Invoke("RackPosition1"); }
        }

        public string RackPosition2
        {
            get { return resolveResource.Invoke("RackPosition2"); }
        }

        public string Robot
        {
            get { return resolveResource.Invoke("Robot"); }
        }

        public string Carriage
        {
            get { return resolveResource.Invoke("Carriage"); }
        }

        public string Carousel
        {
            get { return resolveResource.Invoke("Carousel"); }
        }

        public string SoftwareBoundLowerShortCaption
        {
            get { return resolveResource.Invoke("SoftwareBoundLower"); }
        }

        public string SoftwareBoundUpperShortCaption
        {
            get { return resolveResource.Invoke("SoftwareBoundUpper"); }
        }

        public string SummWeight
        {
            get { return resolveResource.Invoke("SummWeight"); }
        }

        public string TenderCarriages
        {
            get { return resolveResource.Invoke("TenderCarriages"); }
        }

        public string UnknownLinearUnitTransformationCaption
        {
            get { return resolveResource.Invoke("UnknownLinearUnitTransformation"); }
        }

        public string ZValueCaption
        {
            get { return resolveResource.Invoke("ZValue"); }
        }

        public string Height
        {
            get { return resolveResource.Invoke("Height"); }
        }

        public string Weight
        {
            get { return resolveResource.Invoke("Weight"); }
        }

        public string PossibleRobotRotations
        {
            get { return resolveResource.Invoke("robotPossibleRotationOnLinearUnit"); }
        }
    }
}
