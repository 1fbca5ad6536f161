using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using LanviTix.AtomsUtils;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(IKinematicTracker))]
    public sealed class KinematicTracker : IKinematicTracker
    {
        #region Fields
        /// <summary>
        ///     Outer Atoms access.
        /// </summary>
        private readonly ISyritiaFrameworkDataAccess syritiaAccess;

        /// <summary>
        ///     Injected access for Atoms objects.
        /// </summary>
        private readonly IAtomsResolver atomsResolver;

        /// <summary>
        ///     Dictionary of all known external kinematic components.
        /// </summary>
        private readonly IDictionary<IRobot, string> externalKinematicComponentDictionary;

        /// <summary>
        ///     Dictionary of all known robot components.
        /// </summary> 
        private readonly IDictionary<IRobot, string> robotComponentDictionary;
        #endregion

        #region Constructors
        /// <summary>
        ///     Constructor. 
        ///     Registers to all events of controllers and robot controller.
        /// </summary>
        /// <param name="atomsResolver">Injected atoms helper.</param>
        /// <param name="controllerTracker">Injected device controller tracker.</param>
        [ImportingConstructor]
        public KinematicTracker([Import] IAtomsResolver atomsResolver, [Import] IDeviceControllerTracker controllerTracker, [Import] ISyritiaFrameworkDataAccess syritiaAccess)
        {
            this.atomsResolver = atomsResolver;
            this.syritiaAccess = syritiaAccess;
            robotComponentDictionary = new Dictionary<IRobot, string>();
            externalKinematicComponentDictionary = new Dictionary<IRobot, string>();

            // Handlers are attached before the existing controllers are seeded.
            controllerTracker.ControllerAdded += OnControllerAdded;
            controllerTracker.ControllerRemoved += OnControllerRemoved;
            controllerTracker.ControllerUpdated += OnControllerUpdated;

            // Controllers that already exist when the tracker is composed are registered here,
            // because no ControllerAdded event will arrive for them.
            foreach (var controller in controllerTracker.GetDeviceControllerDtos())
            {
                AddRobotAndExternalKinematicComponents(controller);
            }
        }
        #endregion

        #region IKinematicTracker
        /// <summary>
        ///     Event fired when a external kinematic component joint changed.
        /// </summary>
        public event EventHandler<KinematicJointChangedEventArgs> ExternalKinematicJointChanged;

        /// <summary>
        ///     Event fired when a kinematic component changed or was updated.
        /// </summary>
        public event EventHandler<KinematicChangedEventArgs> KinematicChanged;

        /// <summary>
        ///     Event fired when a robot component joint changed.
        /// </summary>
        public event EventHandler<KinematicJointChangedEventArgs> RobotKinematicJointChanged;

        /// <summary>
        ///     Event fired when a robot world node changed.
        /// </summary>
        public event EventHandler<RobotWorldNodeChangedEventArgs> RobotWorldNodeChanged;

        /// <summary>
        ///     Gets the axis joint dto based on the interpolator axis number
        /// </summary>
        /// <param name="interpolatorAxisNumber">The interpolator axis number.</param>
        /// <param name="controllerId">The controllerId.</param>
        /// <returns>The joint dto.</returns>
        public AxisJointDto GetAxisJointDto(int interpolatorAxisNumber, string controllerId)
        {
            //interpolator numbering is 1 based
            int index = interpolatorAxisNumber - 1;
            // Both lists are materialized so the counts and the indexer below work on one snapshot
            // of the stored components.
            List<AxisJointDto> robotAxesJoints = GetRobotAxesJointDtos(controllerId).ToList();
            List<AxisJointDto> externAxesJoints = GetExternalAxesJointDtos(controllerId).ToList();
            // Numbers run over robot axes first and external axes after them. With 6 robot joints
            // and 2 external joints, the valid numbers are 1 to 8.
            if (index >= robotAxesJoints.Count + externAxesJoints.Count)
            {
                throw new ArgumentException(nameof(interpolatorAxisNumber));
            }

            int startIndexExternAxes = robotAxesJoints.Count;
            // Continuing that example, number 7 gives index 6, which is past the 6 robot joints,
            // so it maps to the first external joint (6 - 6 = 0).
            return index < startIndexExternAxes ? robotAxesJoints[index] : externAxesJoints[index - startIndexExternAxes];
        }

        /// <summary>
        ///     Gets the current robot component based on controller id.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>First registered valid component</returns>
        /// <exception cref="System.InvalidOperationException">When there is no valid robot component with the given controller id.</exception>
        public IRobot GetCurrentRobot(string controllerId)
        {
            // Invalid stored robots are passed over. The first valid one in dictionary order is
            // returned.
            var storedRobot = GetStoredRobotComponents(controllerId).FirstOrDefault(rob => rob.IsValid);

            if (storedRobot is null)
            {
                throw new InvalidOperationException("No valid robot component found for the given controller ID.");
            }
            return storedRobot;
        }

        /// <summary>
        ///     Gets the external axes joints based on a controller id.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>Joints.</returns>
        public IEnumerable<AxisJointDto> GetExternalAxesJointDtos(string controllerId)
        {
            // Joints of all valid external components are joined in stored order. This is the same
            // order GetInterpolatorNumber uses.
            return
                GetStoredExternalKinematicComponents(controllerId)
                .Where(rob => rob.IsValid)
                .SelectMany(kin => kin.Controller.Joints)
                .Select(CreateJointDto);
        }

        /// <summary>
        ///     Gets the robot axes joints based on a controller id or empty.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <returns>Joints.</returns>
        public IEnumerable<AxisJointDto> GetRobotAxesJointDtos(string controllerId)
        {
            // With no valid stored robot, the result is an empty list rather than an exception.
            IRobot storedRobot = GetStoredRobotComponents(controllerId).FirstOrDefault(rob => rob.IsValid);
            return storedRobot == null ? new List<AxisJointDto>() : storedRobot.RobotController.Joints.Select(CreateJointDto);
        }
        #endregion

        #region Methods
        /// <summary>
        ///     Creates an AxisJointDto from a Create3D IJoint.
        /// </summary>
        /// <param name="joint">IJoint.</param>
        /// <returns>AxisJointDto.</returns>
        private static AxisJointDto CreateJointDto(IJoint joint)
        {
            // A null joint is rejected here, before any DTO is built.
            if (joint == null)
            {
                throw new ArgumentNullException(nameof(joint));
            }

            return new AxisJointDto(joint.Value,
                                    joint.MinValue,
                                    joint.MaxValue,
                                    joint.SoftMinValue,
                                    joint.SoftMaxValue);
        }

        /// <summary>
        ///     retrieves external kinematic components from a device controller.
        /// </summary>
        /// <param name="activeDevices">The active devices.</param>
        /// <param name="externalKinematics">The external kinematics.</param>
        /// <returns>external logical kinematics.</returns>
        private static bool TryGetExternalKinematics(IDomainObjectList<IActiveDevice> activeDevices, out IEnumerable<IKinematicMachine> externalKinematics)
        {
            if (activeDevices == null || activeDevices.Count == 0)
            {
                externalKinematics = default;
                return false;
            }

            // Robot-flagged kinematic machines are excluded, so the main robot is never counted as
            // an external axis.
            IEnumerable<IActiveDevice> externalKinematicComponents = activeDevices.Where(device => device is IKinematicMachine km && !km.IsRobot);
            externalKinematics = externalKinematicComponents.Cast<IKinematicMachine>();
            // This is true for any non-empty device list, even one with no external kinematics. In
            // that case an empty sequence is returned. The sequence is lazy and is evaluated again
            // on every enumeration.
            return externalKinematics != null;
        }

        /// <summary>
        ///     retrieves robot kinematic from a device controller.
        /// </summary>
        /// <param name="activeDevices">The active devices.</param>
        /// <param name="robot">The robot.</param>
        /// <returns>Robot.</returns>
        private static bool TryGetRobotKinematic(IDomainObjectList<IActiveDevice> activeDevices, out IKinematicMachine robot)
        {
            if (activeDevices == null || activeDevices.Count == 0)
            {
                robot = null;
                return false;
            }

            // Only the first robot-flagged kinematic machine is used. Any further ones are
            // ignored.
            IActiveDevice robotKinematic = activeDevices.FirstOrDefault(device => device is IKinematicMachine km && km.IsRobot);
            robot = robotKinematic as IKinematicMachine;
            return robot != null;
        }

        /// <summary>
        ///     Adds a robot and external kinematic component based on a device controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void AddRobotAndExternalKinematicComponents(ControllerDto controller)
        {
            // The robot is registered before the external kinematics, so KinematicChanged for the
            // robot comes first.
            if (TryGetRobotKinematic(controller.ActiveDevices, out var kinematicMachine))
            {
                // Components that do not resolve, or are not valid, are skipped and leave no entry
                // behind.
                IRobot storedRobot = GetRobotComponent(kinematicMachine);
                if (storedRobot != null)
                {
                    SetRobotComponent(controller.Identifier, storedRobot);
                }
            }

            // With no active devices there is nothing more to add, even if a robot entry already
            // exists.
            if (!TryGetExternalKinematics(controller.ActiveDevices, out var externalKinematics))
            {
                return;
            }

            foreach (var kinematic in externalKinematics)
            {
                var kinematicComponent = GetRobotComponent(kinematic);
                if (kinematicComponent != null)
                {
                    SetKinematicComponent(controller.Identifier, kinematicComponent);
                }
            }
        }

        /// <summary>
        ///     Handler for external kinematic change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ExternalKinematicAxisJointChanged(object sender, EventArgs e)
        {
            if (sender is not IJoint joint)
            {
                return;
            }
            // The owner is found by matching the joint's controller against each stored
            // component's controller. The first match decides the controller id.
            var robot = externalKinematicComponentDictionary.Keys.FirstOrDefault(kin => kin.Controller.Equals(joint.Controller));
            var controllerId = robot is null ? null : externalKinematicComponentDictionary[robot];

            // The sender passed on is the joint DTO, not this tracker. The event args are null
            // when no stored component owns the joint's controller, so subscribers must allow for
            // that.
            ExternalKinematicJointChanged?.Invoke(CreateJointDto(joint), robot is null ? null : new KinematicJointChangedEventArgs(controllerId, GetInterpolatorNumber(joint, controllerId)));
        }

        /// <summary>
        ///     Gets the interpolator number for the given joint and controller.
        /// </summary>
        /// <param name="joint">The joint.</param>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>The interpolator joint number.</returns>
        private int GetInterpolatorNumber(IJoint joint, string controllerId)
        {
            // The robot's own joints take the first numbers, so a hit there returns its 1-based
            // position straight away.
            IRobot storedRobot = GetStoredRobotComponents(controllerId).FirstOrDefault(rob => rob.IsValid);
            var count = 0;
            if (storedRobot != null)
            {
                IList<IJoint> jointList = storedRobot.RobotController.Joints;
                var index = jointList.IndexOf(joint);
                if (index < 0)
                {
                    // If the joint is not a robot joint, the robot's joint count becomes the
                    // offset where external axes start.
                    count = jointList.Count;
                }
                else
                {
                    return index + 1;
                }
            }

            //external axes follow the robot axes, sum up count
            var externalKinematicComponents = GetStoredExternalKinematicComponents(controllerId).Where(rob => rob.IsValid);
            // External axes are numbered in the order the stored components are enumerated, each
            // one adding its joint count to the offset. With 6 robot joints and external
            // components of 2 and 3 joints, the second joint of the second component is 1 + 1 + (6
            // + 2) = 10. This matches the order GetExternalAxesJointDtos uses.
            foreach (IRobot robot in externalKinematicComponents)
            {
                IJoint[] controllerJoints = robot.Controller.Joints.ToArray();
                var index = Array.IndexOf(controllerJoints, joint);
                if (index < 0)
                {
                    count += controllerJoints.Length;
                    continue;
                }

                return index + 1 + count;
            }

            // Reached when the joint belongs to no valid stored component of this controller.
            throw new ArgumentException(nameof(joint));
        }

        /// <summary>
        ///     Retrieves robot component from a IDomainObject.
        /// </summary>
        /// <param name="robot">The robot.</param>
        /// <returns>Robot component of an kinematic machine.</returns>
        private IRobot GetRobotComponent(IDomainObject robot)
        {
            // Both the sim component and its robot must be valid. Otherwise null is returned and
            // callers skip the device.
            ISimComponent simComponent = atomsResolver.GetSimComponent(robot);
            if (simComponent == null || !simComponent.IsValid)
            {
                return null;
            }

            IRobot robotComponent = simComponent.GetRobot();
            if (robotComponent == null || !robotComponent.IsValid)
            {
                return null;
            }

            return robotComponent;
        }

        /// <summary>
        ///     Retrieves all stored external kinematic components of a specific controller id.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>Kinematic components of all external kinematic.</returns>
        private IEnumerable<IRobot> GetStoredExternalKinematicComponents(string controllerId)
        {
            // Controller ids are matched by value with Equals, so a stored null id would throw
            // here.
            return externalKinematicComponentDictionary.Where(pair => pair.Value.Equals(controllerId)).Select(pair => pair.Key);
        }

        /// <summary>
        ///     Retrieves all stored robot components of a specific controller id.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>Kinematic components of all robots.</returns>
        private IEnumerable<IRobot> GetStoredRobotComponents(string controllerId)
        {
            return robotComponentDictionary.Where(pair => pair.Value.Equals(controllerId)).Select(pair => pair.Key);
        }

        /// <summary>
        ///     Checks if any robot or external kinematics is available from a specific device controller.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <returns>True if any kinematic component exists.</returns>
        private bool IsAnyKinematicAvailable(string controllerId)
        {
            // Invalid stored components still count as available here, unlike the joint queries.
            return GetStoredRobotComponents(controllerId).Any() || GetStoredExternalKinematicComponents(controllerId).Any();
        }

        /// <summary>
        ///     Handler for controller added event.
        ///     Register to all controller events.
        ///     Add the active robot and external kinematic components based on an device controller.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControllerChangedEventArgs" /> instance containing the event data.</param>
        private void OnControllerAdded(
            object sender,
            ControllerChangedEventArgs e)
        {
            if (sender is not ControllerDto controllerDto)
            {
                return;
            }

            AddRobotAndExternalKinematicComponents(controllerDto);
        }

        /// <summary>
        ///     Handler for controller removed event.
        ///     Remove all stored kinematic components of a specific controller.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControllerChangedEventArgs" /> instance containing the event data.</param>
        private void OnControllerRemoved(
            object sender,
            ControllerChangedEventArgs e)
        {
            if (sender is not ControllerDto controllerDto)
            {
                return;
            }

            // External components are removed first. The last KinematicChanged, from the robot,
            // then reports no kinematics left for this controller.
            RemoveStoredExternalKinematicComponents(controllerDto);
            RemoveStoredRobotComponent(controllerDto);
        }

        /// <summary>
        ///     Handler for controller updated event.
        ///     Compares the last stored kinematic components with the updated components and remove and add kinematic components accordingly.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControllerChangedEventArgs" /> instance containing the event data.</param>
        private void OnControllerUpdated(
            object sender,
            ControllerChangedEventArgs e)
        {
            if (sender is not ControllerDto controllerDto)
            {
                return;
            }

            // External components are synchronized first, then the robot, so the robot's events
            // carry the final availability.
            UpdateStoredExternalKinematicComponents(controllerDto);
            UpdateStoredRobotComponent(controllerDto);
        }

        /// <summary>
        ///     Removes the stored external kinematic components of a device controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void RemoveStoredExternalKinematicComponents(ControllerDto controller)
        {
            // The query reads the dictionary lazily, so it is copied to a list before entries are
            // removed during the loop.
            var oldKinematicComponents = GetStoredExternalKinematicComponents(controller.Identifier).ToList();
            foreach (var kinematic in oldKinematicComponents)
            {
                RemoveStoredKinematicComponent(controller.Identifier, kinematic);
            }
        }

        /// <summary>
        ///     Removes the known kinematic component and calls KinematicChange event.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <param name="knownKinematic">The known kinematic.</param>
        private void RemoveStoredKinematicComponent(string controllerId, IRobot knownKinematic)
        {
            // The entry is removed before the event is raised, so IsAnyKinematicAvailable already
            // reflects the removal.
            _ = externalKinematicComponentDictionary.Remove(knownKinematic);
            // The removed component is the event sender.
            KinematicChanged?.Invoke(knownKinematic, new KinematicChangedEventArgs(controllerId, IsAnyKinematicAvailable(controllerId)));

            // Handlers are detached only when the controller is still reachable. Otherwise the
            // joints are not enumerated.
            if (knownKinematic.Controller is null)
            {
                return;
            }

            foreach (IJoint joint in knownKinematic.Controller.Joints)
            {
                joint.ValueChanged -= ExternalKinematicAxisJointChanged;
            }
        }

        /// <summary>
        ///     Removes the stored robot component of a device controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void RemoveStoredRobotComponent(ControllerDto controller)
        {
            // The query is copied first because the loop removes from the same dictionary it
            // reads.
            var oldKinematicComponents = GetStoredRobotComponents(controller.Identifier).ToList();
            foreach (var kinematic in oldKinematicComponents)
            {
                RemoveStoredRobotComponent(controller.Identifier, kinematic);
            }
        }

        /// <summary>
        ///     Removes the stored robot component. And calls KinematicChanged event.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <param name="storedRobot">The stored robot.</param>
        private void RemoveStoredRobotComponent(string controllerId, IRobot storedRobot)
        {
            // The entry is removed before the event so the availability flag excludes this robot.
            _ = robotComponentDictionary.Remove(storedRobot);
            KinematicChanged?.Invoke(storedRobot, new KinematicChangedEventArgs(controllerId, IsAnyKinematicAvailable(controllerId)));

            if (storedRobot.RobotController is null)
            {
                return;
            }

            // Every handler attached in SetRobotComponent is detached here, so the robot no longer
            // drives events after removal.
            storedRobot.RobotController.RobotWorldNodeChanged -= RobotController_RobotWorldNodeChanged;

            foreach (IJoint joint in storedRobot.RobotController.Joints)
            {
                joint.ValueChanged -= RobotAxisJointChanged;
            }
        }

        /// <summary>
        ///     Handler for robot component robot axis changed event.
        ///     Collects needed data and subsequently calls RobotKinematicJointChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void RobotAxisJointChanged(object sender, EventArgs e)
        {
            if (sender is not IJoint joint)
            {
                return;
            }

            // The owner is found by looking for the joint in each stored robot's joint list. When
            // no robot owns it, the event still fires, but with null args.
            var robot = robotComponentDictionary.Keys.FirstOrDefault(rob => rob.RobotController.Joints.Contains(joint));
            var controllerId = robot is null ? null : robotComponentDictionary[robot];

            RobotKinematicJointChanged?.Invoke(CreateJointDto(joint), robot is null ? null : new KinematicJointChangedEventArgs(controllerId, GetInterpolatorNumber(joint, controllerId)));
        }

        /// <summary>
        ///     Handler for robot component robot world node changed event.
        ///     Collects needed data and subsequently calls RobotWorldNodeChanged event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void RobotController_RobotWorldNodeChanged(object sender, EventArgs e)
        {
            if (sender is not IRobotController robotController)
            {
                return;
            }
            // The device controller is reached from the root node's component through its
            // kinematic machine domain object. Its object path identifies the controller in the
            // event args.
            IDeviceController controller = atomsResolver?.GetDomainObject<IKinematicMachine>(robotController.RootNode.Component)?.Controller;
            string path = syritiaAccess.GetDomainObjectPath(controller);

            // The sender is the new world node, not the robot controller.
            RobotWorldNodeChanged?.Invoke(robotController.RobotWorldNode, new RobotWorldNodeChangedEventArgs(path, robotController.RobotWorldNode));
        }

        /// <summary>
        ///     Stores the kinematic component with the associated controller id in the dictionary and
        ///      calls KinematicChanged event.
        /// </summary>
        /// <param name="controllerId">The controller id.</param>
        /// <param name="kinematic">The kinematic.</param>
        private void SetKinematicComponent(string controllerId, IRobot kinematic)
        {
            // The entry is stored before the event so the availability flag is true for this
            // controller. Assigning through the indexer overwrites the controller id of a
            // component that is already stored.
            externalKinematicComponentDictionary[kinematic] = controllerId;
            KinematicChanged?.Invoke(kinematic, new KinematicChangedEventArgs(controllerId, IsAnyKinematicAvailable(controllerId)));

            // One handler is attached per joint. Calling this again for a component that is
            // already subscribed would attach it twice.
            foreach (IJoint joint in kinematic.Controller.Joints)
            {
                joint.ValueChanged += ExternalKinematicAxisJointChanged;
            }
        }

        /// <summary>
        ///     Store updated robot component in the dictionary. And calls KinematicChanged event.
        /// </summary>
        /// <param name="controllerId">The controller identifier.</param>
        /// <param name="updatedRobot">The updated robot.</param>
        private void SetRobotComponent(string controllerId, IRobot updatedRobot)
        {
            // The entry is stored before KinematicChanged so subscribers see the robot as
            // available.
            robotComponentDictionary[updatedRobot] = controllerId;
            KinematicChanged?.Invoke(updatedRobot, new KinematicChangedEventArgs(controllerId, IsAnyKinematicAvailable(controllerId)));

            // World-node and joint subscriptions last until RemoveStoredRobotComponent detaches
            // them.
            updatedRobot.RobotController.RobotWorldNodeChanged += RobotController_RobotWorldNodeChanged;

            foreach (IJoint joint in updatedRobot.RobotController.Joints)
            {
                joint.ValueChanged += RobotAxisJointChanged;
            }
        }

        /// <summary>
        ///     Updates the stored external kinematic components of a specific device controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void UpdateStoredExternalKinematicComponents(ControllerDto controller)
        {
            // With no active devices, every stored external component of this controller is
            // removed.
            if (!TryGetExternalKinematics(controller.ActiveDevices, out var externalKinematics))
            {
                RemoveStoredExternalKinematicComponents(controller);
                return;
            }

            // Devices that do not resolve to a valid robot component are dropped before the
            // comparison.
            var updatedKinematicComponents = externalKinematics.Select(GetRobotComponent).Where(comp => comp != null).ToList();
            // The known set is copied so later removals and additions do not change it while it is
            // being compared.
            var knownKinematicsComponents = GetStoredExternalKinematicComponents(controller.Identifier).ToList();

            //remove not anymore existing components and stop listening events
            foreach (IRobot kinematic in knownKinematicsComponents.Where(comp => !updatedKinematicComponents.Contains(comp)))
            {
                // Stale components are removed before new ones are added, so the availability
                // flags raised in between cover only the current components.
                RemoveStoredKinematicComponent(controller.Identifier, kinematic);
            }

            //add missing kinematic components
            foreach (IRobot kinematic in updatedKinematicComponents.Where(comp => !knownKinematicsComponents.Contains(comp)))
            {
                SetKinematicComponent(controller.Identifier, kinematic);
            }
        }

        /// <summary>
        ///     Updates the stored robot component of a device controller and call KinematicChange event if robot component is new.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void UpdateStoredRobotComponent(ControllerDto controller)
        {
            if (!TryGetRobotKinematic(controller.ActiveDevices, out var robot))
            {
                RemoveStoredRobotComponent(controller);
                return;
            }
            IRobot updatedRobot = GetRobotComponent(robot);

            //remove old if changed
            if (robotComponentDictionary.Values.Contains(controller.Identifier))
            {
                // The stored robot registered under this controller id is compared by equality
                // with the resolved one.
                var oldRobot = robotComponentDictionary.First(pair => pair.Value.Equals(controller.Identifier)).Key;
                // If it is the same robot, its subscriptions and mapping are kept as they are and
                // no KinematicChanged is raised.
                if (oldRobot != null && oldRobot.Equals(updatedRobot))
                {
                    return;
                }
                // The previous robot is unregistered and unsubscribed before anything new is
                // stored, so this controller id keeps at most one robot entry from this path.
                RemoveStoredRobotComponent(controller.Identifier, oldRobot);
            }

            // A robot device that resolves to no valid component leaves the controller with no
            // robot once the old one has been removed.
            if (updatedRobot is null)
            {
                return;
            }

            // add updated only for new one
            // existing registered robots have changed internally and nothing needs to be done on their reference
            if (robotComponentDictionary.TryGetValue(updatedRobot, out var robotControllerId))
            {
                if (robotControllerId.Equals(controller.Identifier))
                {
                    return;
                }
                robotComponentDictionary[updatedRobot] = controller.Identifier;
                KinematicChanged?.Invoke(updatedRobot, new KinematicChangedEventArgs(controller.Identifier, IsAnyKinematicAvailable(controller.Identifier)));
            }
            else
            {
                SetRobotComponent(controller.Identifier, updatedRobot);
            }
        }
        #endregion
    }
}
