namespace BelneVel.AtomsServices.ExtensionMethods
{
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using System;
    using System.Collections.Generic;
    using System.Linq;


    /// <summary>
    /// Provides a set of extension methods for <see cref="IRoboTeam"/>.
    /// </summary>
    public static class RoboTeamExtensions
    {
        #region Methods

        /// <summary>
        /// Gets the safety id for safety cross communication between controllers.
        /// </summary>
        /// <param name="roboTeam">The robot team for which to get the free safety id.</param>
        /// <param name="controller">controller in the team</param>
        /// <returns>unused safety id</returns>
        /// <exception cref="System.ArgumentNullException">roboTeam or roboTeam.Network is null</exception>
        public static int GetSafetyId(this IRoboTeam roboTeam, IDeviceController controller)
        {
            // The controllers are taken from the team's network, not from the team itself, so IDs
            // stay unique across every team in that network.
            var allControllers = roboTeam.Network.GetAllControllers();
            // A controller already in the network keeps its current ID; a new one is never handed
            // a number that is already taken.
            if (allControllers.Contains(controller))
            {
                return controller.SafetyDescription.SafetyId;
            }

            // This is a lazy query, so each loop test walks all controllers again; it reads the
            // IDs as they are at that moment.
            IEnumerable<int> usedIds = allControllers.Select(x => x.SafetyDescription.SafetyId);
            // IDs start at 1 and the lowest free one is returned. Used {1, 2, 4} gives 3, and an
            // empty network gives 1.
            var i = 1;
            while (usedIds.Contains(i))
            {
                i++;
            }

            return i;
        }

        /// <summary>
        /// Gets the safety id for safety cross communication between controllers.
        /// </summary>
        /// <param name="robotsNetwork">Network in which the controller resides</param>
        /// <param name="controller">controller in the network</param>
        /// <returns>unused safety id</returns>
        /// <exception cref="System.ArgumentNullException">robotsNetwork is null</exception>
        public static int GetSafetyId(this IRobotsNetwork robotsNetwork, IDeviceController controller)
        {
            IList<IDeviceController> allControllers = robotsNetwork.GetAllControllers();
            if (allControllers.Contains(controller))
            {
                return controller.SafetyDescription.SafetyId;
            }

            var i = 1;
            // The IDs are listed once before the search, so later changes to the controllers do
            // not affect this result.
            var usedIds = allControllers.Select(x => x.SafetyDescription.SafetyId).ToList();

            while (usedIds.Contains(i))
            {
                i++;
            }

            return i;
        }

        /// <summary>
        /// Gets the team state for controller in respect to cooridnation and synchronisation.
        /// </summary>
        /// <param name="controller">controller to calculate state for</param>
        /// <returns>team state calculated for controller</returns>
        public static RoboTeamCooperationMode GetTeamCooperationMode(this IDeviceController controller)
        {
            // A controller that is in neither a team nor a network takes part in no cooperation.
            if (controller.Team == null && controller.Network == null)
            {
                return RoboTeamCooperationMode.None;
            }

            // An empty or missing firmware string means the version is unknown, so the 8.5 check
            // is skipped. A string that cannot be parsed throws from the Version constructor.
            Version firmwareVersion = string.IsNullOrEmpty(controller.FirmwareVersion) ? null : new Version(controller.FirmwareVersion);

            // Both 8.4 and 8.4.2 count as below 8.5 here, and 8.5.0 does not.
            if (firmwareVersion != null && firmwareVersion < new Version(8, 5))
            {
                // there are bugs in firmware version from 8.3.x before 8.5, with SPU option robots cannot 
                // be synchronized on time because motion data downloader does not consider Pipe setting
                return RoboTeamCooperationMode.MotionCooperation;
            }

            // The team check comes after the firmware check, so old firmware leads to
            // MotionCooperation even without a team.
            if (controller.Team != null)
            {
                return IsSharedPendantUsed(controller.Team) ? RoboTeamCooperationMode.MotionCooperation : RoboTeamCooperationMode.ProgramCooperation;
            }

            // Reached only for a controller that is in a network but not in a team.
            return RoboTeamCooperationMode.TimeSync;
        }

        /// <summary>
        /// Determines whether shared pendant is used.
        /// </summary>
        /// <param name="team">The team.</param>
        /// <returns>True when shared pendant is used, false otherwise</returns>
        public static bool IsSharedPendantUsed(this IRoboTeam team)
        {
            // Any team with at least one controller counts as sharing a pendant unless that has
            // been disabled. Cross-controller motion relations are checked only when it has been
            // disabled or the team is empty.
            if (team.Controllers.Count > 0 && !team.IsSharedPendantDisabled)
            {
                return true;
            }

            return HasControllerCrossMotionRelations(team);
        }

        /// <summary>
        /// Determines whether there are controller kinematic co-ordination in given <see cref="IRoboTeam"/> team.
        /// Controller kinematic co-ordination is when kinematic is master kinematic for kinematic in another controller.
        /// </summary>
        /// <param name="team">The team.</param>
        /// <returns>True when there are controller kinematic relations, false otherwise</returns>
        public static bool HasControllerCrossMotionRelations(this IRoboTeam team)
        {
            foreach (var teamController in team.Controllers)
            {
                foreach (IKinematicMachine kinematicMachine in teamController.ActiveDevices.OfType<IKinematicMachine>())
                {
                    // A machine whose motion master belongs to another controller links the two
                    // controllers' motion. Masters on the same controller do not count.
                    if (kinematicMachine.MotionMasters.Any(motionMaster => !Equals(motionMaster.Controller, teamController)))
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        #endregion
    }
}
