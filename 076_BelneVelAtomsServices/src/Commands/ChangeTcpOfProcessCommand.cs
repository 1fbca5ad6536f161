using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// This command is used to change the tcp of a motion process.
    /// When changing a tcp, profiles and actions of the given process will be deleted.
    /// Profiles referencing to interfaces of an old base will be kept unchanged, if the referenced interface doesn't
    /// belong to the base of the new tcp. Any other profile referencing to an unknown interface will be deleted.
    /// </summary>
    /// <since>5.5</since>
    public class ChangeTcpOfProcessCommand : CommandBase
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeTcpOfProcessCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public ChangeTcpOfProcessCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.ChangeTcpOfProcessCommand"; }
        }

        /// <summary>
        /// Gets or sets the process of which the tcp will be changed.
        /// </summary>
        /// <since>5.5</since>
        public IPath Process { get; set; }

        /// <summary>
        /// Gets or sets the new tcp reference of the process.
        /// </summary>
        /// <since>5.5</since>
        public ITcpReference NewTcpReference { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Gets the base or device of the given tcp reference.
        /// </summary>
        /// <param name="tcpReference">The tcp reference.</param>
        /// <returns>The base or device of the tcp.</returns>
        /// <since>5.5</since>
        private static IActiveDevice GetPhysicalObjectOf(ITcpReference tcpReference)
        {
            // A tcp on a kinematic node belongs to the whole kinematic machine; any other physical
            // object has to be an active device itself, or null is returned.
            if (tcpReference.PhysicalObject is IKinematicNode)
            {
                return (tcpReference.PhysicalObject as IKinematicNode).KinematicMachine;
            }

            return tcpReference.PhysicalObject as IActiveDevice;
        }

        /// <summary>
        /// Profiles on parameters of the old interface are retargeted; when no matching parameter
        /// exists, the target becomes null.
        /// </summary>
        private void MatchDeviceInterface(IDeviceInterface oldDeviceInterface, IDeviceInterface newDeviceInterface)
        {
            foreach (IParameterProfile profile in Process.ParameterProfiles)
            {
                if (oldDeviceInterface.Parameters.Contains(profile.Target))
                {
                    IParameterDescription newParameterDescription = GetCorrespondingParameter(profile.Target, newDeviceInterface);
                    profile.Target = newParameterDescription;
                }
            }
        }

        private void DeleteDeviceInterface(IDeviceInterface deviceInterface)
        {
            // Profiles are collected first and removed afterwards, so the list is not changed
            // while it is being enumerated.
            List<IParameterProfile> profilesToBeDeleted = new List<IParameterProfile>();
            IDomainObjectList<IParameterProfile> parameterProfiles = Process.ParameterProfiles;
            foreach (IParameterProfile profile in parameterProfiles)
            {
                if (deviceInterface.Parameters.Contains(profile.Target))
                {
                    profilesToBeDeleted.Add(profile);
                }
            }

            foreach (IParameterProfile profile in profilesToBeDeleted)
            {
                parameterProfiles.Remove(profile);
            }
        }

        /// <summary>
        /// Parameters match on name, actual name, display name and the number of properties; the
        /// first match wins, and a null old target yields null.
        /// </summary>
        private static IParameterDescription GetCorrespondingParameter(IParameterDescription oldParameterDescription, IDeviceInterface deviceInterface2)
        {
            if (oldParameterDescription != null)
            {
                foreach (IParameterDescription parameterDescription in deviceInterface2.Parameters)
                {
                    if (oldParameterDescription.Name == parameterDescription.Name &&
                        oldParameterDescription.Parameter.ActualName == parameterDescription.Parameter.ActualName &&
                        oldParameterDescription.Parameter.DisplayName == parameterDescription.Parameter.DisplayName &&
                        oldParameterDescription.ParameterProperties.Count == parameterDescription.ParameterProperties.Count)
                    {
                        return parameterDescription;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a corresponding interface if existing from a set of interfaces for a given interface.
        /// </summary>
        /// <param name="deviceInterfaces">The device interfaces to search in.</param>
        /// <param name="deviceInterface">The interface to search for.</param>
        /// <returns>The corresponding interface or null if not found.</returns>
        /// <since>5.5</since>
        private IDeviceInterface GetCorrespondingDeviceInterface(IEnumerable<IDeviceInterface> deviceInterfaces, IDeviceInterface deviceInterface)
        {
            foreach (IDeviceInterface device in deviceInterfaces)
            {
                if (AreEqual(device, deviceInterface))
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// Both subject chains are followed in step, so two interfaces match only when they reach
        /// the same object after the same number of steps.
        /// </summary>
        private bool AreEqual(IDeviceInterface deviceInterface1, IDeviceInterface deviceInterface2)
        {
            IDomainObject subject1 = deviceInterface1;
            IDomainObject subject2 = deviceInterface2;

            while (subject1 != null && subject2 != null)
            {
                if (subject1 == subject2)
                {
                    return true;
                }

                subject1 = ObjectStore.DomainObjectManager.GetSubject(subject1);
                subject2 = ObjectStore.DomainObjectManager.GetSubject(subject2);
            }

            return false;
        }

        /// <summary>
        /// Executes the tcp changing.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The process property must not be null.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Not able to split into smaller parts")]
        protected override void DoExecute()
        {
            if (Process == null)
            {
                throw new System.InvalidOperationException("The process property must not be null.");
            }

            // Nothing to do if new and old tcp are equal.
            if (Process.TcpReference == NewTcpReference)
            {
                return;
            }

            bool deletedProfilesWarning = false;

            // Clearing the tcp drops every profile; the copy lets the collection be changed while
            // iterating.
            if (NewTcpReference == null)
            {
                List<IParameterProfile> parameterProfiles = new List<IParameterProfile>(Process.ParameterProfiles);
                foreach (IParameterProfile profile in parameterProfiles)
                {
                    deletedProfilesWarning = true;
                    Process.ParameterProfiles.Remove(profile);
                }
            }
            else
            {
                IActiveDevice basePhysicalObject = GetPhysicalObjectOf(NewTcpReference);

                if (basePhysicalObject == null)
                {
                    // This check runs before any profile is touched, so a bad new tcp leaves the
                    // process unchanged.
                    throw new InvalidOperationException("The physical object of a tcp has to be an active device.");
                }

                IDomainObjectList<IDeviceInterface> newBaseDeviceInterfaces = basePhysicalObject.DeviceInterfaces;

                ITcpReference oldTcpReference = Process.TcpReference;
                if (oldTcpReference != null)
                {
                    IActiveDevice oldBasePhysicalObject = GetPhysicalObjectOf(oldTcpReference);

                    if (oldBasePhysicalObject == null)
                    {
                        // This throw can happen only after the new tcp was validated but before
                        // any profile is changed.
                        throw new InvalidOperationException("The physical object of a tcp has to be an active device.");
                    }

                    // Iterate over the interfaces of the old base
                    foreach (IDeviceInterface oldDeviceInterface in oldBasePhysicalObject.DeviceInterfaces)
                    {
                        IDeviceInterface newDeviceInterface = GetCorrespondingDeviceInterface(newBaseDeviceInterfaces,
                            oldDeviceInterface);

                        // Interfaces without a counterpart on the new base lose their profiles;
                        // matching ones are retargeted.
                        if (newDeviceInterface == null)
                        {
                            deletedProfilesWarning = true;
                            DeleteDeviceInterface(oldDeviceInterface);
                        }
                        else
                        {
                            MatchDeviceInterface(oldDeviceInterface, newDeviceInterface);
                        }
                    }
                }

                IDomainObjectList<IMotionNode> motionNodes = Process.MotionNodes;
                IMotionNode firstMotionNode = null;
                if (motionNodes.Count > 0)
                {
                    firstMotionNode = motionNodes[0];
                }

                // Every parameter of the new base ends up with a profile, either reused and
                // retargeted or newly added.
                foreach (IDeviceInterface newDeviceInterface in newBaseDeviceInterfaces)
                {
                    foreach (IParameterDescription parameterDescription in newDeviceInterface.Parameters)
                    {
                        IParameterProfile profileToCheck = Process.GetProfileFor(parameterDescription);

                        if (profileToCheck == null)
                        {
                            profileToCheck = Process.ParameterProfiles.AddNew();
                            profileToCheck.Target = parameterDescription;

                            // A new profile gets a node on the first motion node only; a process
                            // without motion nodes gets bare profiles.
                            if (firstMotionNode != null)
                            {
                                CreateProfileNodeCommand createProfileNode = new CreateProfileNodeCommand(ObjectStore);
                                createProfileNode.MotionNode = firstMotionNode;
                                createProfileNode.ParameterProfile = profileToCheck;
                                createProfileNode.Execute();
                            }
                        }
                        else
                        {
                            profileToCheck.Target = parameterDescription;
                        }
                    }
                }
            }

            // delete all actions -- it will cause problems otherwise
            foreach (IActionNode actionNode in new List<IActionNode>(Process.ActionNodes))
            {
                actionNode.Remove();
            }

            if (deletedProfilesWarning)
            {
                MessageLogger.WriteInfo("General", "InfoRemovedProfiles");
            }

            // Set tcp
            Process.TcpReference = NewTcpReference;
        }

        #endregion
    }
}
