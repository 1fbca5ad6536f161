/*
 * Base for robo-team commands. It reads the team and network controller limits from app settings
 * at construction and offers checks that throw TooManyControllersException once a team or network
 * has reached its limit. It also offers a test of whether a controller supports robo teams.
 */
using System;
using System.Configuration;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public abstract class RoboTeamCommandBase : CommandBase
    {
        protected RoboTeamCommandBase(IObjectStore objectStore) : base(objectStore)
        {
            MaxControllersInTeam = GetConfigurationValue("MaxControllersInRoboTeam");
            MaxControllersInNetwork = GetConfigurationValue("MaxControllersInRobotsNetwork");
        }

        protected static bool IsRoboTeamSupported(IDeviceController deviceController)
        {
            // A controller type that begins with KRC4, in any letter case, passes without a
            // firmware check.
            if (deviceController.ControllerType.StartsWith("KRC4", StringComparison.InvariantCultureIgnoreCase))
            {
                // KRC 4 or all rc4 Units support RoboTeam 
                return true;
            }

            System.Version version;
            // Otherwise the firmware must parse and be at least 8.6: 8.5.9 fails, 8.6 and 8.6.1
            // pass, and text that does not parse returns false.
            if (System.Version.TryParse(deviceController.FirmwareVersion, out version))
            {
                return version >= new Version(8, 6);
            }
            return false;
        }

        protected void ValidateControllersCount(IRoboTeam roboTeam)
        {
            // The test is >=, so a team already at the limit fails: with a limit of 4 and 4
            // controllers, this throws.
            if (roboTeam.Controllers.Count>=MaxControllersInTeam)
            {
                throw new TooManyControllersException(TooManyControllersException.ExceptionReason.TooManyControllersInTeam, MaxControllersInTeam);
            }
        }

        public int MaxControllersInTeam { get; internal set; }

        public int MaxControllersInNetwork { get; internal set; }

        protected void ValidateControllersCount(IRobotsNetwork robotsNetwork)
        {
            // Counts the network's direct controllers plus those in each team: 2 direct
            // controllers and teams of 3 and 1 give 6.
            var currentControllersInRobotsNetwork = robotsNetwork.Controllers.Count + robotsNetwork.RoboTeams.Sum(roboTeam => roboTeam.Controllers.Count);
            if (currentControllersInRobotsNetwork >= MaxControllersInNetwork)
            {
                throw new TooManyControllersException(TooManyControllersException.ExceptionReason.TooManyControllersInRobotsNetwork, MaxControllersInNetwork);
            }
        }

        /// <summary>
        /// A missing or non-integer setting yields int.MaxValue, which in practice lifts that
        /// limit.
        /// </summary>
        private static int GetConfigurationValue(string key)
        {
            int value;
            if (int.TryParse(ConfigurationManager.AppSettings[key], out value))
            {
                return value;
            }
            return int.MaxValue;
        }
    }
}
