using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Projector.Model;
using Landalia.Projector.Service;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    /// <summary>
    /// Utility functions for registering robots to Mada: the projector machines built from the scene's
    /// components, the names the projector knows, and the components whose Mada name it does not know.
    /// </summary>
    public sealed class MadaUtilities
    {
        /// <summary>
        /// The component property holding the name of the machine (Mada) the component stands for.
        /// </summary>
        public const string MADA_NAME_PROPERTY = "MadaName";

        /// <summary>
        /// The component property holding the supply voltage the component supports (e.g. "400V 3~").
        /// </summary>
        public const string SUPPORTED_VOLTAGE_PROPERTY = "SupportedVoltage";

        private readonly IProjectorService projectorService;

        /// <summary>
        /// The machines built per component, reused while the component's Mada name stays the same.
        /// </summary>
        private readonly Dictionary<ISimComponent, Machine> machines = new Dictionary<ISimComponent, Machine>();

        private List<MachineInfo> robots;

        private List<MachineInfo> externalKinematics;

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaUtilities"/> class.
        /// </summary>
        /// <param name="projectorService">The projector service that knows the machines.</param>
        public MadaUtilities(IProjectorService projectorService)
        {
            this.projectorService = projectorService ?? throw new ArgumentNullException(nameof(projectorService));
        }

        /// <summary>
        /// Gets the robots whose Mada name the projector does not know, with the machine built for each.
        /// </summary>
        public Dictionary<ISimComponent, Machine> RobotsNameMismatch { get; } = new Dictionary<ISimComponent, Machine>();

        /// <summary>
        /// Gets the external kinematics whose Mada name the projector does not know, with the machine built
        /// for each.
        /// </summary>
        public Dictionary<ISimComponent, Machine> ExternalKinematicsNameMismatch { get; } = new Dictionary<ISimComponent, Machine>();

        /// <summary>
        /// Gets the geometric relations between the machines built (an external kinematic carrying a robot).
        /// </summary>
        public List<MotionRelation> MachineRelations { get; } = new List<MotionRelation>();

        /// <summary>
        /// Gets the names of the robots the projector knows (asked once).
        /// </summary>
        public List<string> RobotsNames => this.Robots.Select(m => m.Name).ToList();

        /// <summary>
        /// Gets the names of the external kinematics the projector knows (asked once).
        /// </summary>
        public IList<string> ExternalKinematicsNames => this.ExternalKinematics.Select(m => m.Name).ToList();

        private List<MachineInfo> Robots =>
            this.robots ?? (this.robots = this.projectorService.GetRobots().Machines.ToList());

        private List<MachineInfo> ExternalKinematics =>
            this.externalKinematics ?? (this.externalKinematics = this.projectorService.GetExternalKinematics().Machines.ToList());

        /// <summary>
        /// Gets the Mada name of a component: its <see cref="MADA_NAME_PROPERTY"/>, else its robot's
        /// "TrafoName", else the component's name.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>The Mada name.</returns>
        public string GetMadaName(ISimComponent component)
        {
            string madaName = component.GetProperty(MADA_NAME_PROPERTY)?.Value as string;

            if (string.IsNullOrEmpty(madaName))
            {
                madaName = component.GetProperty("TrafoName")?.Value as string;
            }

            return string.IsNullOrEmpty(madaName) ? component.Name : madaName;
        }

        /// <summary>
        /// Gets the robot machine of a component. A name the projector does not know puts the component
        /// into <see cref="RobotsNameMismatch"/>.
        /// </summary>
        /// <param name="component">The robot component.</param>
        /// <returns>The machine, with the Mada name as id and name.</returns>
        public Machine GetRobotMachine(ISimComponent component)
        {
            return this.GetMachine(component, this.Robots, this.RobotsNameMismatch);
        }

        /// <summary>
        /// Gets the external kinematic machine of a component. A name the projector does not know puts the
        /// component into <see cref="ExternalKinematicsNameMismatch"/>.
        /// </summary>
        /// <param name="component">The external kinematic component.</param>
        /// <returns>The machine, with the Mada name as id and name.</returns>
        public Machine GetExternalKinematicMachine(ISimComponent component)
        {
            return this.GetMachine(component, this.ExternalKinematics, this.ExternalKinematicsNameMismatch);
        }

        /// <summary>
        /// Forgets the machines of the mismatched components, so that the next cell model builds them again
        /// from the components' names, and clears the mismatches.
        /// </summary>
        public void RemoveMisMatchesFromCache()
        {
            foreach (ISimComponent component in this.RobotsNameMismatch.Keys.Concat(this.ExternalKinematicsNameMismatch.Keys))
            {
                this.machines.Remove(component);
            }

            this.RobotsNameMismatch.Clear();
            this.ExternalKinematicsNameMismatch.Clear();
        }

        /// <summary>
        /// Gets a supply voltage the machine supports: the given one when the projector lists it for the
        /// machine (or lists none), else the first one it lists.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="supplyVoltage">The supply voltage asked for.</param>
        /// <returns>The supply voltage to use.</returns>
        public SupplyVoltage ValidateVoltage(Machine machine, SupplyVoltage supplyVoltage)
        {
            MachineInfo info = this.Robots.Concat(this.ExternalKinematics).FirstOrDefault(m => m.Name == machine.Name);

            if (info == null || info.SupportedVoltages.Count == 0 || info.SupportedVoltages.Contains(supplyVoltage))
            {
                return supplyVoltage;
            }

            return info.SupportedVoltages[0];
        }

        private Machine GetMachine(ISimComponent component, List<MachineInfo> known, Dictionary<ISimComponent, Machine> mismatches)
        {
            string madaName = this.GetMadaName(component);

            if (!this.machines.TryGetValue(component, out Machine machine) || machine.Name != madaName)
            {
                machine = new Machine { Id = madaName, Name = madaName };
                this.machines[component] = machine;
            }

            if (known.Any(m => m.Name == machine.Name))
            {
                mismatches.Remove(component);
            }
            else
            {
                mismatches[component] = machine;
            }

            return machine;
        }
    }
}
