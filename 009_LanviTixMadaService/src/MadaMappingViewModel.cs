/*
 * Backs a dialog that lists robots and external kinematics whose components do not match their
 * machines. Initialize must run before the name lists are read, because both come from the
 * MadaUtilities it stores. Close marks the changes as accepted while Cancel leaves them rejected;
 * both only request closing asynchronously without awaiting it, and the caller reads
 * ChangesAccepted afterwards.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using Landalia.Projector.Model;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    [Export(typeof(IMadaMappingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class MadaMappingViewModel : Screen, IMadaMappingViewModel
    {
        public bool ChangesAccepted { get; private set; }

        /// <summary>
        /// Resets ChangesAccepted so a dialog shown again starts as not accepted.
        /// </summary>
        public void Initialize(Dictionary<ISimComponent, Machine> robots, Dictionary<ISimComponent, Machine> externalKinematics, MadaUtilities utilities)
        {
            this.ChangesAccepted = false;
            this.RobotsMismatch = robots;
            this.ExternalKinematicsMismatch = externalKinematics;
            this.utilities = utilities;
        }

        public Dictionary<ISimComponent, Machine> ExternalKinematicsMismatch {get; private set;}

        public IList<string> ExternalKinematicsNames => this.utilities.ExternalKinematicsNames;

        public Dictionary<ISimComponent, Machine> RobotsMismatch {get; private set;}

        public List<string> RobotsNames => this.utilities.RobotsNames;

        public void Cancel()
        {
            this.TryCloseAsync();
        }

        public void Close()
        {
            this.ChangesAccepted = true;
            this.TryCloseAsync();
        }

        private MadaUtilities utilities;
    }
}
