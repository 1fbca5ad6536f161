using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.ReferencePosition
{
    public sealed class KinematicViewModel : IDisposable
    {
        private readonly string controllerId;
        private readonly IKinematicTracker kinematicTracker;

        private readonly IReferencePositionAppServiceOptionProxy refPosService;
        private readonly ISafetyMachineDataProv safetyMachineDataProv;

        private string referenceGroup;

        /// <summary>
        /// Kinematic ViewModel in ReferencePosition EasyMode.
        /// </summary>
        /// <param name="referenceGroup">Initial reference group of the kinematic / Robot.</param>
        /// <param name="kinematicName">Kinematic / Robot name.</param>
        /// <param name="controllerId"> The id of the controller to initialize the Axis Slider ViewModel with.</param>
        public KinematicViewModel(uint referenceGroup, string kinematicName, 
                                  IReferencePositionAppServiceOptionProxy refPosService, 
                                  string controllerId)
        {
            this.refPosService = refPosService;
            this.controllerId = controllerId;

            safetyMachineDataProv = IoC.Get<ISafetyMachineDataProv>();

            AxisSliders = new List<ReferencePositionAxisSlider>();

            Name = kinematicName;

            // The selectable reference groups are fixed; ReferenceGroup values are later parsed
            // with uint.Parse, so entries must stay numeric.
            ReferenceGroups = new List<string>
                              {
                                  "1",
                                  "2",
                                  "3"
                              };

            // Assigned through the property, so the service is updated and ReferenceGroupChanged
            // raised during construction, before any handler could subscribe.
            ReferenceGroup = referenceGroup.ToString(CultureInfo.InvariantCulture);

            CreateAxisList();
            
            // Must follow setting ReferenceGroup; First throws if no axis of this robot is in the
            // group.
            DetermineIfRefGroupCanBeChanged();

            // Built from the sliders present now; rebuilt whenever the sliders are recreated after
            // a kinematic change.
            CouplingGroupLock = new OrComposedLockCondition(AxisSliders.Select(slider => slider.CouplingGroupLock).ToList());

            refPosService.AxisReferenceGroupChanged += AppService_AxisReferenceGroupChanged;

            kinematicTracker = IoC.Get<IKinematicTracker>();
            kinematicTracker.KinematicChanged += KinematicTracker_KinematicChanged;
        }

        public event EventHandler ReferenceGroupChanged;

        public List<ReferencePositionAxisSlider> AxisSliders { get; }

        public ILockCondition CouplingGroupLock { get; set; }

        public string Name { get; }

        /// <summary>
        /// Reference Group of the current Kinematic.
        /// </summary>
        public string ReferenceGroup
        {
            get => referenceGroup;
            set
            {
                // The early return stops the loop between this setter and
                // AppService_AxisReferenceGroupChanged, which sets the same value back.
                if (value.Equals(referenceGroup))
                {
                    return;
                }

                referenceGroup = value;

                //
                // Update the reference groups to be consistent with the UI.
                //
                if (refPosService.EvaluateOption(controllerId))
                {
                    var usedRobAxes = refPosService.GetUsedMasterAxisDtos(controllerId).Where(ax => refPosService.GetRobotName(ax.AxisId, controllerId).Equals(Name)).ToList();
                    foreach (var axis in usedRobAxes)
                    {
                        // Each call can raise AxisReferenceGroupChanged, which re-enters this
                        // setter and returns at the equality check.
                        refPosService.SetReferenceGroup(uint.Parse(value), axis.AxisId, controllerId);
                    }
                }

                ReferenceGroupChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public List<string> ReferenceGroups { get; }

        /// <summary>
        /// Flag indicating whether the reference group of this robot can be changed.
        /// Changing the reference group would be possible for robots whose root kinematic does not reference them.
        /// </summary>
        public bool ReferenceGroupUnchangeable { get; private set; }

        /// <summary>
        /// Unsubscribes before disposing sliders so no event rebuilds the list during teardown.
        /// </summary>
        public void Dispose()
        {
            kinematicTracker.KinematicChanged -= KinematicTracker_KinematicChanged;

            refPosService.AxisReferenceGroupChanged -= AppService_AxisReferenceGroupChanged;

            ClearAxisList();

            CouplingGroupLock.Dispose();
        }

        /// <summary>
        /// Event handler for changes of the axis reference group.
        /// Updates the reference group of the corresponding robot.
        /// </summary>
        /// <remarks>Can not be triggered by user.</remarks>
        private void AppService_AxisReferenceGroupChanged(object sender, AxisReferenceGroupEventArgs e)
        {
            // Events from other controllers are ignored because the service is shared.
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            if (refPosService.GetRobotName(e.AxisId, e.ControllerId).Equals(Name))
            {
                ReferenceGroup = e.ReferenceGroup.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void ClearAxisList()
        {
            foreach (var axisSlider in AxisSliders)
            {
                axisSlider.Dispose();
            }
            AxisSliders.Clear();   
        }

        private void CreateAxisList()
        {
            if (!refPosService.EvaluateOption(controllerId))
            {
                return;
            }

            // Only axes of the current group that belong to this robot by name get a slider.
            foreach (var ax in refPosService.GetUsedMasterAxisDtosOfReferenceGroup(uint.Parse(ReferenceGroup), controllerId).Where(ax => refPosService.GetRobotName(ax.AxisId, controllerId).Equals(Name)).ToList().Select(axisDto => new ReferencePositionAxisSlider(refPosService, new UI.AxisSliders.AxisSliderViewModel(axisDto.AxisId, controllerId))))
            {
                AxisSliders.Add(ax);
            }
        }

        private void DetermineIfRefGroupCanBeChanged()
        {
            // Referencegroup can't be changed if root kinematic references that robot.
            var someRobAxis = refPosService.GetUsedMasterAxisDtosOfReferenceGroup(uint.Parse(ReferenceGroup), controllerId).First(ax => refPosService.GetRobotName(ax.AxisId, controllerId).Equals(Name));
            // Non-external axes, and axes listed as root kinematic axes in the machine data, make
            // the group fixed.
            ReferenceGroupUnchangeable = !someRobAxis.IsExternal || IsAxisRobRootKinematic(someRobAxis);
        }
        
        private bool IsAxisRobRootKinematic(ISafetyAxisDto axis)
        {
            var machineData = safetyMachineDataProv.GetMachineData(controllerId);
            return machineData.Et1Ax1.Value == axis.AxisId || machineData.Et1Ax2.Value == axis.AxisId || machineData.Et1Ax3.Value == axis.AxisId;
        }

        private void KinematicTracker_KinematicChanged(object sender, KinematicChangedEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Sliders are always disposed first, and recreated only if any kinematic is still
            // available.
            ClearAxisList();
            if (e.IsAnyKinematicAvailable)
            {
                CreateAxisList();
            }

            CouplingGroupLock.Dispose();
            CouplingGroupLock = new OrComposedLockCondition(AxisSliders.Select(slider => slider.CouplingGroupLock).ToList());
        }
    }
}
