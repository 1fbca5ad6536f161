using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServicesInterfaces;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    /// <summary>
    /// Provides extension methods for <see cref="IPath"/>.
    /// </summary>
    public static class PathExtensions
    {
        /// <summary>
        /// Gets the machine path is driven by.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A <see cref="IKinematicMachine"/>.</returns>
        public static IKinematicMachine GetMachinePathIsDrivenBy(this IPath path)
        {
            // The TCP's own machine takes priority; the job lookup below only runs when the path
            // has no TCP reference or that reference lies under no kinematic machine.
            BelneVel.Atoms.KinematicMachine.IKinematicMachine machine = null;
            if (path.TcpReference != null)
            {
                machine = path.TcpReference.GetParentKinematicMachine();
            }

            if (machine != null)
            {
                return machine;
            }

            // Fallback scan over every product and job in the cell; the first execute-path
            // statement that refers to this exact path instance decides, so a path used by several
            // jobs reports the first job's execution resource.
            foreach (IProduct product in path.GetService<IAtomsServices>().TheCell.Products)
            {
                foreach (IJob job in product.Jobs)
                {
                    foreach (BelneVel.Atoms.Actions.IStatement statement in job.Tasks)
                    {
                        BelneVel.Atoms.Actions.IExecutePathStatement executePath = statement as BelneVel.Atoms.Actions.IExecutePathStatement;

                        if (executePath != null && executePath.Path == path)
                        {
                            return job.ExecutionResource;
                        }
                    }
                }
            }

            // Null when the path has no machine through its TCP and no job executes it.
            return null;
        }

        /// <summary>
        /// Gets the tool frame.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The tool frame as <see cref="Frame"/>.</returns>
        public static Frame GetToolFrame(this IPath path)
        {
            // Requires a TCP reference; a path without one throws here instead of returning null.
            return path.TcpReference.Tcp.Offset;
        }

        /// <summary>
        /// Sets to the path the property 'AddAxPath'.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="isAddAxPath">if set to <c>true</c> [is additional axis path].</param>
        public static void MarkAsAddAxPath(this IPath path, bool isAddAxPath)
        {
            IObjectStore service = path.GetService<IObjectStore>();
            // Starts a transaction only when none is open; 'created' tells commit and rollback
            // whether this call owns it, so an enclosing transaction is left for its caller to
            // finish.
            bool created = service.CurrentTransactionDomain.StartTransactionIf("Add dynamic property addaxpath.");
            try
            {
                path.SetProperty("AddAxPath", isAddAxPath);
                service.CurrentTransactionDomain.CommitTransaction(created);
            }
            catch (Exception e)
            {
                // A failure is only traced and rolled back, and callers cannot tell that the flag
                // was not written.
                Trace.WriteLine(e.ToString());
                service.CurrentTransactionDomain.RollbackTransaction(created);
            }
        }

        /// <summary>
        /// Determines whether the specified instance is an <see cref="IPath"/>
        /// that is used with an <see cref="IAdditionalLinearAxis"/>.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        ///   <c>true</c> if instance is a path for an <see cref="IAdditionalLinearAxis"/>; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAddAxPath(this IPath path)
        {
            // A path that never had the property set counts as not being an additional-axis path.
            return path.ContainsProperty("AddAxPath") && path.GetPropertyValue<bool>("AddAxPath");
        }

        /// <summary>
        /// Gets all kinematic machines between base and world.
        /// <para>
        /// See also <see cref="GetMachinesBetweenTcpAndWorld(IPath)"/>.
        /// </para>
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A <see cref="List{T}"/> of <see cref="IKinematicMachine"/>.</returns>
        public static List<IKinematicMachine> GetMachinesBetweenBaseAndWorld(this IPath path)
        {
            IFrameTcpBaseReference currentFrame = path.FrameReference;
            List<BelneVel.Atoms.KinematicMachine.IKinematicMachine> foundMachines = new List<IKinematicMachine>();
            while (currentFrame != null)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicMachine machine = currentFrame.PhysicalObject as BelneVel.Atoms.KinematicMachine.IKinematicMachine;

                if (machine != null)
                {
                    // The walk runs from the base frame toward the world, so inserting at the
                    // front leaves the outermost machine first, e.g. a robot standing on a linear
                    // track gives [track, robot].
                    foundMachines.Insert(0, machine);
                }

                currentFrame = currentFrame.GeometricState.ParentFrame;
            }

            return foundMachines;
        }

        /// <summary>
        /// Gets all kinematic machines between TCP and world.
        /// <para>
        /// This version, unlike <see cref="GetMachinesBetweenBaseAndWorld(IPath)"/>, also uses the machine the path is driven by
        /// (from job) as a fallback, or if the path is not correctly attached to the geometric modell.
        /// </para>
        /// </summary>
	    /// <remarks>This is relevant for the AddAx paths.</remarks>
        /// <param name="path">The path.</param>
        /// <returns>A <see cref="List{T}"/> of <see cref="IKinematicMachine"/>.</returns>
        public static List<IKinematicMachine> GetMachinesBetweenTcpAndWorld(this IPath path)
        {
            // assume the path is not attached to the robot if TCP or Robot is null.
            IFrameTcpBaseReference currentFrame = path.TcpReference;
            List<BelneVel.Atoms.KinematicMachine.IKinematicMachine> foundMachines = new List<BelneVel.Atoms.KinematicMachine.IKinematicMachine>();
            if (currentFrame == null)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicMachine robot = path.GetMachinePathIsDrivenBy();

                if (robot != null)
                {
                    IDomainObjectList<BelneVel.Atoms.KinematicMachine.IKinematicNode> nodes = robot.KinematicNodes;
                    if (nodes.Count > 0)
                    {
                        // Without a TCP the walk starts at the parent frame of the robot's last
                        // kinematic node, so that machine and any machines carrying it are
                        // collected.
                        currentFrame = nodes[nodes.Count - 1].GeometricStates[0].ParentFrame;
                    }

                    // if the robot was not accessed via kinematic nodes, get it by geometric states
                    if (currentFrame == null)
                    {
                        // Assumes the robot has at least one geometric state; an empty list throws
                        // here.
                        currentFrame = robot.GeometricStates[0].ParentFrame;
                    }
                }
            }

            while (currentFrame != null)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicMachine machine = currentFrame.PhysicalObject as BelneVel.Atoms.KinematicMachine.IKinematicMachine;
                if (machine != null)
                {
                    // Same ordering as the base walk: the machine nearest the world ends up at
                    // index 0.
                    foundMachines.Insert(0, machine);
                }

                currentFrame = currentFrame.GeometricState.ParentFrame;
            }

            return foundMachines;
        }

        /// <summary>
        /// Gets the used kinematic machines of a path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A <see cref="List{T}"/> of <see cref="IKinematicMachine"/>.</returns>
        public static List<IKinematicMachine> GetMachinesUsedByPath(this IPath path)
        {
            List<BelneVel.Atoms.KinematicMachine.IKinematicMachine> foundMachines = new List<BelneVel.Atoms.KinematicMachine.IKinematicMachine>();

            BelneVel.Atoms.KinematicMachine.IKinematicMachine machinePathIsDrivenBy = path.GetMachinePathIsDrivenBy();
            if (machinePathIsDrivenBy != null)
            {
                // The driving machine, when present, is always at index 0; machines found through
                // axis positions follow in the order they first appear, without duplicates.
                foundMachines.Add(machinePathIsDrivenBy);
            }

            foreach (IMotionNode motionNode in path.MotionNodes)
            {
                foreach (IKinematicNodePosition position in motionNode.AxesPositions)
                {
                    IKinematicMachine inputKinematicMachine = position.KinematicNode.KinematicMachine;
                    if (!foundMachines.Contains(inputKinematicMachine))
                    {
                        foundMachines.Add(inputKinematicMachine);
                    }
                }
            }

            return foundMachines;
        }

        /// <summary>
        /// Gets the last kinematic machine between TCP and world.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A <see cref="IKinematicMachine" />.</returns>
        public static IKinematicMachine GetLastMachineBetweenTcpAndWorld(this IPath path)
        {
            // get all machines of the path, that are usually calculated by values of the path.
            // attached machines of the robot have to be added seperately here.
            List<IKinematicMachine> foundMachines = path.GetMachinesUsedByPath();

            BelneVel.Atoms.KinematicMachine.IKinematicMachine lastMachineWithSameName = null;
            IFrameTcpBaseReference currentFrame = path.TcpReference;
            if (currentFrame == null)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicMachine robot = path.GetMachinePathIsDrivenBy();

                if (robot != null)
                {
                    IDomainObjectList<BelneVel.Atoms.KinematicMachine.IKinematicNode> nodes = robot.KinematicNodes;
                    if (nodes.Count > 0)
                    {
                        // Same start-frame fallback as in GetMachinesBetweenTcpAndWorld; keep the
                        // two in step.
                        currentFrame = nodes[nodes.Count - 1].GeometricStates[0].ParentFrame;
                    }

                    // if the robot was not accessed via kinematic nodes, get it by geometric states
                    if (currentFrame == null)
                    {
                        currentFrame = robot.GeometricStates[0].ParentFrame;
                    }
                }
            }

            while (currentFrame != null)
            {
                if (currentFrame.PhysicalObject is BelneVel.Atoms.KinematicMachine.IKinematicMachine )
                {
                    BelneVel.Atoms.KinematicMachine.IKinematicMachine machine = currentFrame.PhysicalObject as BelneVel.Atoms.KinematicMachine.IKinematicMachine;
                    if (foundMachines.Contains(machine))
                    {
                        // Overwritten on every match while climbing toward the world, so the
                        // result is the matching machine closest to the world, not the one closest
                        // to the TCP.
                        lastMachineWithSameName = machine;
                    }
                }

                currentFrame = currentFrame.GeometricState.ParentFrame;
            }

            return lastMachineWithSameName;
        }

        /// <summary>
        /// Gets the <see cref="IParameterProfile"/> that is assigned to the path and refers to the given <see cref="IParameterDescription"/>.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="description">The parameter description.</param>
        /// <returns>An <see cref="IParameterProfile"/> if one exists for the <see cref="IParameterDescription"/>.</returns>
        public static IParameterProfile GetProfileFor(this IPath path, IParameterDescription description)
        {
            foreach (IParameterProfile profile in path.ParameterProfiles)
            {
                if (profile.Target == description)
                {
                    return profile;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves a list of the physical objects between the TCP and base frame of the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A List of physical objects between the TCP and Base frame.</returns>
        public static List<IPhysicalObject> GetPhysicalObjectsBetweenTcpAndBase(this IPath path)
        {
            List<IPhysicalObject> frames = new List<IPhysicalObject>();

            IFrameTcpBaseReference frame = path.TcpReference;
            if (frame == null)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicMachine robot = path.GetMachinePathIsDrivenBy();
                if (robot != null)
                {
                    // Fallback takes the first frame of the robot's first geometric state; a robot
                    // with no states or frames throws.
                    frame = robot.GeometricStates[0].FrameReferences[0];
                }
            }

            while (frame != null)
            {
                IPhysicalObject owner = frame.PhysicalObject;
                // Frames owned by a kinematic node are reported as their machine, and the walk
                // jumps to the machine's first frame so the rest of that machine's nodes are
                // skipped in one step.
                if (owner is BelneVel.Atoms.KinematicMachine.IKinematicNode)
                {
                    owner = (owner as BelneVel.Atoms.KinematicMachine.IKinematicNode).KinematicMachine;
                    frame = owner.GeometricStates[0].FrameReferences[0];
                }

                frames.Add(owner);
                frame = frame.GeometricState.ParentFrame;
            }

            frame = path.FrameReference;
            List<IPhysicalObject> basePlant = new List<IPhysicalObject>();
            while (frame != null)
            {
                IPhysicalObject owner = frame.PhysicalObject;
                if (owner is BelneVel.Atoms.KinematicMachine.IKinematicNode)
                {
                    owner = (owner as BelneVel.Atoms.KinematicMachine.IKinematicNode).KinematicMachine;
                }

                basePlant.Add(owner);
                frame = frame.GeometricState.ParentFrame;
            }

            List<IPhysicalObject> results = new List<IPhysicalObject>();
            // Keeps the TCP chain up to and including the first object the base chain shares;
            // setting i to Count ends the loop after that object is added.
            for (int i = 0; i < frames.Count; i++)
            {
                results.Add(frames[i]);
                if (basePlant.Contains(frames[i]))
                {
                    i = frames.Count;
                }
            }

            int offset = results.Count;
            // Base-chain objects met before the shared object are each inserted at the same index,
            // which reverses them, so the result runs from TCP up to the common object and back
            // down to the base. Example: TCP chain [tool, robot, world], base chain [table, world]
            // gives [tool, robot, world, table].
            for (int i = 0; i < basePlant.Count; i++)
            {
                if (frames.Contains(basePlant[i]))
                {
                    i = basePlant.Count;
                    continue;
                }

                results.Insert(offset, basePlant[i]);
            }

            return results;
        }

        /// <summary>
        /// Gets the <see cref="IParameterProfile"/> that is assigned to the process and refers to the given parameter description (<see cref="IParameterDescription"/>). 
        /// </summary>
        /// <param name="process">The process.</param>
        /// <param name="parameterDescription">The parameterDescription describes the profile target</param>
        /// <returns>The profile for the given description if it has been found. Null if no such profile can be found.</returns>
        public static IParameterProfile GetProfile(this IPath process, IParameterDescription parameterDescription)
        {
            // Same lookup as GetProfileFor: reference equality on the target, first match wins.
            foreach (IParameterProfile profile in process.ParameterProfiles)
            {
                if (profile.Target == parameterDescription)
                {
                    return profile;
                }
            }

            return null;
        }
    }
}
