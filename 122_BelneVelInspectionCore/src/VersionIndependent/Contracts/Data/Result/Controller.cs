/*
 * Report snapshot of a device controller: its name, type, serial number and at most one robot.
 * Create takes the first active kinematic machine flagged as a robot; all other active devices are
 * ignored.
 */
using System.Linq;
using BelneVel.Atoms.Device;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class Controller
    {
        public string Name
        {
            get; set;
        }

        public string Type
        {
            get; set;
        }

        public string SerialNumber
        {
            get; set;
        }

        public Robot Robot
        {
            get; set;
        }

        internal static Controller Create(IDeviceController source)
        {
            // The ?. operator gives null when ActiveDevices is null, and FirstOrDefault gives null
            // when no robot is found; either way Robot ends up null. With two robots, only the
            // first is kept.
            var robot = source.ActiveDevices?.OfType<Atoms.KinematicMachine.IKinematicMachine>().FirstOrDefault(m => m.IsRobot);
            return new Controller
            {
                Name = source.DisplayName,
                Type = source.ControllerType,
                SerialNumber = source.SerialNumber,
                Robot = robot == null ? null : Robot.Create(robot)
            };
        }
    }
}
