/*
 * Removes a physical object only when nothing else still uses it. CheckDependency looks for paths,
 * motion nodes or point-to-point paths that depend on the object's frames, tools, positions or
 * machine. It logs an info message and returns false at the first such use, and the command then
 * ends without removing anything or throwing. When no use is found, the object's TCPs are deleted
 * first, then its frames, and finally the object itself. TCPs and frames whose parent is linked to
 * the catalog are skipped.
 */
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class RemovePhysicalObjectCommand : CommandBase, IRemovePhysicalObjectCommand
    {
        private static readonly MessageLogger MessageLog = new MessageLogger("General", "BelneVel.AtomsServices.Resources");

        public RemovePhysicalObjectCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.RemovePhysicalObjectCommand";

        public IPhysicalObject PhysicalObject { get; private set; }

        public void Execute(IPhysicalObject physicalObject)
        {
            PhysicalObject = physicalObject;

            Execute();
        }

        protected override void DoExecute()
        {
            if (CheckDependency(PhysicalObject))
            {
                DeleteAllTcps(PhysicalObject);
                DeleteAllFrames(PhysicalObject);

                PhysicalObject.Remove();
            }
        }

        /// <summary>
        /// Returns false when checkObject is neither a machine nor a physical object, because both
        /// lists stay null.
        /// </summary>
        private static bool CheckDependency(object checkObject)
        {
            IDomainObjectList<IGeometricState> geometricStates = null;
            IDomainObjectList<IGeometricFrame> geometricFrames = null;

            // Machines are tested first, so a machine gets the extra point-to-point path check
            // before the shared checks on states and frames.
            if (checkObject is IKinematicMachine machine)
            {
                geometricStates = machine.GeometricStates;
                geometricFrames = machine.GeometricFrames;

                var allPaths = machine.GetService<IAtomsServices>().TheCell.Paths;

                // A point-to-point path driven by this machine blocks deletion.
                var ptpPaths = allPaths.Where(p => p.PathType == PathType.PtpPath).ToList();

                foreach (var path in ptpPaths)
                {
                    var owner = path.GetMachinePathIsDrivenBy();
                    if (owner is IKinematicMachine && owner == checkObject)
                    {
                        WriteInfo("CannotDeleteObjectPTPUsedByRobot");
                        return false;
                    }
                }
            }
            else if (checkObject is IPhysicalObject physicalObject)
            {
                geometricStates = physicalObject.GeometricStates;
                geometricFrames = physicalObject.GeometricFrames;
            }

            if (geometricStates == null || geometricFrames == null)
            {
                return false;
            }

            // Any frame reference or TCP reference on any geometric state that has a path among
            // its customers blocks deletion. Each case logs its own message key.
            foreach (IGeometricState item in geometricStates)
            {
                foreach (var frameRef in item.FrameReferences)
                {
                    if (frameRef.GetCustomers(typeof(IPath)).Count > 0)
                    {
                        WriteInfo("CannotDeleteObjectBasesAreUsed");
                        return false;
                    }
                }

                foreach (var tcpRef in item.TcpReferences)
                {
                    if (tcpRef.GetCustomers(typeof(IPath)).Count > 0)
                    {
                        WriteInfo("CannotDeleteObjectToolsAreUsed");
                        return false;
                    }
                }
            }

            foreach (IGeometricFrame gFrame in geometricFrames)
            {
                foreach (var pos in gFrame.GeometricPositions)
                {
                    // Cast so that GetCustomers is resolved on the Atoms INamedDomainObject
                    // interface. Any motion node that uses a position of any frame blocks
                    // deletion.
                    if (((BelneVel.Atoms.INamedDomainObject)pos).GetCustomers(typeof(IMotionNode)).Count > 0)
                    {
                        WriteInfo("CannotDeleteObjectPositionsAreUsed");
                        return false;
                    }
                }
            }

            return true;
        }

        private static void WriteInfo(string messageKey, params object[] parameters)
        {
            MessageLog.AddInfo(messageKey, parameters);
        }

        private void DeleteAllFrames(IPhysicalObject physicalObject)
        {
            // One command instance is reused. Each Execute call replaces its frame and uses the
            // default that also removes references.
            var deleteCmd = new DeleteGeometricFrameCommand(ObjectStore);

            // Iterates a copy of the frame list since the delete command removes frames from it.
            foreach (IGeometricFrame frame in physicalObject.GeometricFrames.ToList())
            {
                if (IsDeletable(frame))
                {
                    deleteCmd.Execute(frame);
                }
            }
        }

        private void DeleteAllTcps(IPhysicalObject physicalObject)
        {
            var deleteCmd = new DeleteGeometricTcpCommand(ObjectStore);

            // Catalog-linked TCPs are left in place.
            foreach (IGeometricTcp tcp in physicalObject.ToolsTcp)
            {
                if (IsDeletable(tcp))
                {
                    deleteCmd.Execute(tcp);
                }
            }
        }

        /// <summary>
        /// Uses the same catalog-link test as DeleteGeometricFrameCommand, so frames that command
        /// would reject are never passed to it.
        /// </summary>
        private bool IsDeletable(INamedDomainObject frame)
        {
            return ObjectStore.DomainObjectManager.GetSubject(frame.Parent) == null;
        }
    }
}
