using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.RoboTeam
{
    /// <summary>
    /// Provides extensions methods for the <see cref="IRoboTeam"/>.
    /// </summary>
    public static class RoboTeamExtensions
    {
        /// <summary>
        /// Gets a list of all linked bases of all <paramref name="roboTeam"/>
        /// members.
        /// </summary>
        /// <param name="roboTeam">
        /// The <see cref="IRoboTeam"/> to use.
        /// </param>
        /// <returns>
        /// A list of all linked bases.
        /// </returns>
        public static IEnumerable<IRobotFrame> GetAllLinkedBases(this IRoboTeam roboTeam)
        {
            // Members without a robot or without a robot controller are dropped here, so the loop
            // below never sees a null controller.
            IEnumerable<IRobotController> memberRobots =
                roboTeam.GetMembers()
                    .Select(m => m.GetRobot()?.RobotController)
                    .Where(r => r != null);
            foreach (IRobotController robot in memberRobots)
            {
                foreach (IRobotFrame basis in robot.Bases)
                {
                    // Only linked kinematic bases are yielded; other base types of the same
                    // controller are skipped. The sequence is lazy, so it reflects the team
                    // members at the time it is enumerated.
                    if (basis.GetBaseType() == BaseType.LinkedKinematic)
                    {
                        yield return basis;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a list of all semaphores associated with <paramref name="component"/>.
        /// </summary>
        /// <param name="component">
        /// The robot to get the semaphores for.
        /// </param>
        /// <returns>
        /// A list of all semaphores that <paramref name="component"/> is associated with.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="component"/> is <see langword="null"/>.
        /// </exception>
        public static IList<ISemaphore> GetSemaphores(this ISimComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            // A component that is not connected to any RoboTeam has no semaphores, so an empty
            // array is returned rather than null.
            IRoboTeam roboTeam = GetRoboTeam(component);
            if (roboTeam == null)
            {
                return Array.Empty<ISemaphore>();
            }

            // The capacity is the team's total semaphore count, the upper bound for how many can
            // match this component.
            List<ISemaphore> result = new List<ISemaphore>(roboTeam.Semaphores.Count);
            foreach (var semaphore in roboTeam.Semaphores)
            {
                if (semaphore.Robots.Contains(component))
                {
                    result.Add(semaphore);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the robot network that this component is currently connected to.
        /// </summary>
        /// <param name="component">
        /// The component whose robot network to retrieve.
        /// </param>
        /// <returns>
        /// The robot network that <paramref name="component"/> is connected to;
        /// or <see langword="null"/> if not connected to any network.
        /// </returns>
        public static IRobotNetwork GetRobotNetwork(this ISimComponent component)
        {
            // This calls through to component.RootNode without a null check, unlike GetRoboTeam,
            // so a component without a root node throws here.
            IOneToOneInterface robotSimInterface = GetNetworkSimInterface<IOneToOneInterface>(component.RootNode);
            if (robotSimInterface == null)
            {
                return null;
            }

            // The first connected interface whose node carries a robot network behavior wins; any
            // further matches are ignored.
            foreach (ISimInterface connectedInterface in robotSimInterface.ConnectedInterfaces)
            {
                IRobotNetwork result = connectedInterface.Behavior.Node?.GetRobotNetworkBehavior();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the RoboTeam that this component is currently connected to.
        /// </summary>
        /// <param name="component">
        /// The component whose RoboTeam to retrieve.
        /// </param>
        /// <returns>
        /// The RoboTeam that <paramref name="component"/> is connected to;
        /// or <see langword="null"/> if not connected to any RoboTeam.
        /// </returns>
        public static IRoboTeam GetRoboTeam(this ISimComponent component)
        {
            // A null RootNode yields null, which is then treated the same as "not connected".
            IOneToOneInterface robotSimInterface = component.RootNode?.GetNetworkSimInterface<IOneToOneInterface>();
            if (robotSimInterface == null)
            {
                return null;
            }

            foreach (ISimInterface connectedInterface in robotSimInterface.ConnectedInterfaces)
            {
                // As in GetRobotNetwork, the first connected node that carries a RoboTeam behavior
                // is returned.
                IRoboTeam result = connectedInterface.Behavior.Node?.GetRoboTeamBehavior();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Disconnects the robot from RoboteamController or from RobotNetwork.
        /// </summary>
        /// <param name="component">
        /// The component to disconnect.
        /// </param>
        public static void DisconnectNetwork(this ISimComponent component)
        {
            IOneToOneInterface oneToOneSimInterface = GetNetworkSimInterface<IOneToOneInterface>(component.RootNode);
            // Disconnect is called only when a network interface exists and is actually connected,
            // so an unconnected robot is left untouched.
            if (oneToOneSimInterface == null ||
                !oneToOneSimInterface.IsConnected)
            {
                return;
            }

            oneToOneSimInterface.Disconnect();
        }

        /// <summary>
        /// Connects <paramref name="component"/> to the given <paramref name="robotNetwork"/>.
        /// </summary>
        /// <param name="component">
        /// The component to connect.
        /// </param>
        /// <param name="robotNetwork">
        /// The network to connect to, never <see langword="null"/>.
        /// </param>
        public static void ConnectRobotNetwork(this ISimComponent component, IRobotNetwork robotNetwork)
        {
            // If the component is already on this network, it returns early so the existing
            // connection is not torn down and rebuilt.
            if (GetRobotNetwork(component) == robotNetwork)
            {
                return;
            }

            // A robot has a single one-to-one network interface, so any existing team or network
            // link must be dropped before the new connection is made.
            DisconnectNetwork(component);

            IOneToOneInterface robotSimInterface = GetNetworkSimInterface<IOneToOneInterface>(component.RootNode);
            if (robotSimInterface == null)
            {
                return;
            }

            // robotNetwork must not be null; its component's root node supplies the one-to-many
            // side of the connection.
            IOneToManyInterface networkSimInterface = GetNetworkSimInterface<IOneToManyInterface>(robotNetwork.Component.RootNode);
            if (networkSimInterface == null)
            {
                return;
            }

            robotSimInterface.Connect(networkSimInterface);
        }

        /// <summary>
        /// Connects <paramref name="component"/> to the given <paramref name="roboTeam"/>.
        /// </summary>
        /// <param name="component">
        /// The robot to connect.
        /// </param>
        /// <param name="roboTeam">
        /// The RoboTeam to connect to, never <see langword="null"/>.
        /// </param>
        public static void ConnectRoboTeam(this ISimComponent component, IRoboTeam roboTeam)
        {
            // If the component is already in this team, it returns early so the existing
            // connection is kept.
            if (GetRoboTeam(component) == roboTeam)
            {
                return;
            }

            DisconnectNetwork(component);

            IOneToOneInterface robotSimInterface = GetNetworkSimInterface<IOneToOneInterface>(component.RootNode);
            if (robotSimInterface == null)
            {
                return;
            }

            // Unlike ConnectRobotNetwork, the one-to-many interface is looked up on the team's own
            // node.
            IOneToManyInterface networkSimInterface = GetNetworkSimInterface<IOneToManyInterface>(roboTeam.Node);
            if (networkSimInterface == null)
            {
                return;
            }

            robotSimInterface.Connect(networkSimInterface);
        }

        /// <summary>
        /// Gets a list of cooperating robots in a Robo team for given robot
        /// <paramref name="component"/>.
        /// </summary>
        /// <param name="component">
        /// Component for "current" robot getting responses from other robots.
        /// </param>
        /// <returns>
        /// List of cooperating robots.
        /// </returns>
        public static IList<ISimComponent> GetCooperatingRobots(this ISimComponent component)
        {
            IRoboTeam roboTeam = GetRoboTeam(component);
            if (roboTeam == null)
            {
                return Array.Empty<ISimComponent>();
            }

            // The result keeps the order of GetMembers, which GetCooperationIndex relies on to
            // number the partners.
            return roboTeam.GetMembers().Where(c => c != component).ToList();
        }

        /// <summary>
        /// Gets the index to be used in communications between two components,
        /// that are components.
        /// </summary>
        /// <param name="component">
        /// The component for which to get the index.
        /// </param>
        /// <param name="indexComponent">
        /// The component specifying the index.
        /// </param>
        /// <returns>
        /// The index to be used in communications between two components.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown whenever this component is not a robot or <see
        /// paramref="indexComponent"/> is not part of the same RoboTeam as
        /// this robot.
        /// </exception>
        public static int GetCooperationIndex(this ISimComponent component, ISimComponent indexComponent)
        {
            // The caller must itself carry a RobotController behavior, while the index component
            // may be any part of a robot, resolved through its root.
            IRobotController thisRobot = component.GetBehavior(BehaviorType.RobotController) as IRobotController;
            if (thisRobot == null)
            {
                throw new InvalidOperationException("Specified component is not a robot.");
            }

            IRobotController robotOfComponent = indexComponent.GetRootRobotController();
            if (robotOfComponent == null)
            {
                throw new InvalidOperationException("Component is not a KSS kinematic machine.");
            }

            // A robot's index for itself is always 1.
            if (Equals(thisRobot, robotOfComponent))
            {
                return 1;
            }

            // Partners are numbered from 2 upward in member order. For example, with members [A,
            // B, C] and this robot B, the others are [A, C], so A gets 2 and C gets 3.
            int index = 1;
            foreach (ISimComponent cooperatingRobot in component.GetCooperatingRobots())
            {
                index++;
                // This compares against the component that owns the controller, so a child
                // component of a partner robot maps to that robot's index.
                if (Equals(cooperatingRobot, robotOfComponent.Node.Component))
                {
                    return index;
                }
            }

            throw new InvalidOperationException("Components are not in the same robo team.");
        }

        /// <summary>
        /// Creates a logical SimInterface of specified type if it doesn't exist.
        /// Otherwise sets the name of the existing logical SimInterface to <paramref name="name"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The type to get or create.
        /// </typeparam>
        /// <param name="node">
        /// Node to create the sim interface for.
        /// </param>
        /// <param name="name">
        /// Name of the sim interface.
        /// </param>
        /// <returns>
        /// The Sim interface of type <typeparamref name="T"/> for the robot. If it doesn't
        /// exist a new interface with given <paramref name="name"/> will be created.
        /// </returns>
        public static T GetOrCreateNetworkSimInterface<T>(this ISimNode node, string name)
            where T : class, ISimInterface
        {
            // An existing interface is reused and only renamed, so calling this repeatedly never
            // creates duplicates.
            T networkSimInterface = node.GetNetworkSimInterface<T>();
            if (networkSimInterface == null)
            {
                return node.CreateNetworkSimInterface<T>(name);
            }
            else
            {
                networkSimInterface.Name = name;
                return networkSimInterface;
            }
        }

        public static IEnumerable<IRobotNetwork> GetAllRobotNetworks(this ISimWorld world) =>
            from c in world.Components
            let b = GetRobotNetworkBehavior(c.RootNode)
            where b != null
            select b;

        public static IEnumerable<IRoboTeam> GetAllRoboTeams(this ISimWorld world) =>
            from rn in world.GetAllRobotNetworks()
            from rt in rn.GetRoboTeams()
            select rt;

        public static IRobotNetwork GetRobotNetworkBehavior(this ISimNode node)
        {
            if (!node.IsValid)
            {
                return null;
            }

            return node.Behaviors.OfType<IRobotNetwork>().FirstOrDefault();
        }

        public static IRoboTeam GetRoboTeamBehavior(this ISimNode node)
        {
            if (!node.IsValid)
            {
                return null;
            }

            return node.Behaviors.OfType<IRoboTeam>().FirstOrDefault();
        }

        /// <summary>
        /// This marker value tags logical interfaces as network interfaces. IsNetworkSimInterface
        /// matches on this value, so changing it would stop interfaces saved with the old value
        /// from being recognized.
        /// </summary>
        internal static readonly int NetworkSimInterfaceCompatibilityId = 19831881;
        private static T CreateNetworkSimInterface<T>(this ISimNode node, string name)
            where T : ISimInterface
        {
            T result = node.CreateBehavior<T>(name);
            result.IsLogical = true;

            // The compatibility field must live in a section, so one is created when the new
            // behavior has none. Otherwise the first existing section is used.
            if (result.Sections.Count == 0)
            {
                result.CreateSection("Compatibility");
            }

            result.Sections[0]
                .CreateField<ISimInterfaceIntegerCompatibilityField>("Compatibility")
                .SetPropertyValue("Value", NetworkSimInterfaceCompatibilityId);

            return result;
        }

        private static T GetNetworkSimInterface<T>(this ISimNode node)
            where T : ISimInterface
        {
            // A node with a null Behaviors collection is treated as having no network interface.
            if (node.Behaviors == null)
            {
                return default;
            }

            // Plain sim interfaces of the same type are ignored; only those carrying the network
            // compatibility id count.
            return node
                .Behaviors
                .OfType<T>()
                .FirstOrDefault(b => b.IsNetworkSimInterface());
        }

        private static bool IsNetworkSimInterface(this IBehavior behavior)
        {
            ISimInterface simInterface = behavior as ISimInterface;
            if (simInterface == null)
            {
                return false;
            }

            foreach (ISimInterfaceSection i in simInterface.Sections)
            {
                foreach (ISimInterfaceIntegerCompatibilityField compatibilityField in
                    i.Fields.OfType<ISimInterfaceIntegerCompatibilityField>())
                {
                    // A field without a value reads as 0, which never equals the marker id.
                    int compatibilityId = compatibilityField.GetPropertyValue("Value", 0);
                    if (compatibilityId == NetworkSimInterfaceCompatibilityId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
