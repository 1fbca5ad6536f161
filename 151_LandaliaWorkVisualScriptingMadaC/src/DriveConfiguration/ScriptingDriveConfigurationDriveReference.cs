/*
 * Builds and holds a display name for a machine, optionally narrowed to one of its drives. The
 * name is computed once in the constructor from the machine name, the identifier of the drive's
 * kinematic node and, when that node has several drives, the drive's position.
 */
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using Landalia.WorkVisual.Scripting.Extensions;
#pragma warning disable 1591

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Contains information about a drive.
    /// Assumption: no physical machine has more than on <see cref="IDrive"/>
    /// </summary>
    internal class ScriptingDriveConfigurationDriveReference : IScriptingDriveConfigurationDriveReference
    {
        public ScriptingDriveConfigurationDriveReference([NotNull] IScriptingMachine machine, [CanBeNull] IScriptingDrive drive)
        {
            Machine = machine;
            Drive = drive;
            var nameBuilder = new StringBuilder(Machine.DisplayName);
            // With no drive, as for conveyors, the name is just the machine display name.
            if (Drive != null)
            {
                IDrive originalDrive = Drive.GetOriginalObject<IDrive>();
                IKinematicNode node = originalDrive.GetNode();
                nameBuilder.Append("." + node.GetIdentifier());
                var drives = node.GetDrives().ToList();
                // The 1-based index is appended only when the node has more than one drive, e.g.
                // the second of two drives on node "A1" of machine "Robot" gives "Robot.A1.2",
                // while a single drive gives "Robot.A1".
                if (drives.Count > 1)
                {
                    nameBuilder.Append(string.Format(".{0}", drives.IndexOf(originalDrive) + 1));
                }
            }

            Name = nameBuilder.ToString();
        }

        public string Name { get; }

        public IScriptingMachine Machine { get; }

        public IScriptingDrive Drive { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
