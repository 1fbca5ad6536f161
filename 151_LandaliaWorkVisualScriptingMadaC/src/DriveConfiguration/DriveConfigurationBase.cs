using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    ///     Base class for the scripting drive configurations.
    /// </summary>
    internal abstract class DriveConfigurationBase : ScriptingObject
    {
        /// <summary>
        ///     The shared logger for all amd drive configurations.
        /// </summary>
        protected static readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingDriveConfiguration>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="DriveConfigurationBase" /> class.
        /// </summary>
        /// <param name="driveModel">The view model the cabinet configuration is based on.</param>
        /// <param name="container">The dependency injection container.</param>
        /// <param name="deviceController">The device controller to use.</param>
        protected DriveConfigurationBase(
            CabinetConfigurationViewModel driveModel,
            IContainer container,
            IDeviceController deviceController) : base(container, deviceController)
        {
            this.DriveModel = driveModel;
        }

        /// <summary>
        ///     The view model the drive configuration is based on.
        /// </summary>
        protected readonly CabinetConfigurationViewModel DriveModel;

        /// <inheritdoc />
        public IEnumerable<IScriptingDriveConfigurationComponent> GetComponents()
        {
            // Wrappers are rebuilt from the live model on each enumeration, so results reflect
            // changes made since the last call.
            return this.GetNodes().OfType<IScriptingDriveConfigurationComponent>();
        }

        /// <inheritdoc />
        public IEnumerable<IScriptingDriveConfigurationDriveUnit> GetDriveUnits()
        {
            return this.GetNodes().OfType<IScriptingDriveConfigurationDriveUnit>();
        }

        /// <inheritdoc />
        public IEnumerable<IScriptingDriveConfigurationLink> GetLinks()
        {
            // Only MadaWire links are exposed; results are ordered by type, then source name, then
            // source channel, and copied to an array so the order stays fixed while the caller
            // iterates.
            return this.DriveModel.AllLinks.OfType<MadaWire>()
                .Select(this.CreateScriptingLink)
                .OrderBy(l => l.Type)
                .ThenBy(l => l.Source.Name)
                .ThenBy(l => l.SourceChannel)
                .ToArray();
        }

        /// <summary>
        ///     Creates scripting wrapper for a node.
        /// </summary>
        /// <param name="node">The node to wrap.</param>
        /// <returns>The wrapped node.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the wrapper could not be created.</exception>
        protected IScriptingDriveConfigurationNode CreateScriptingNode(NodeViewModel node)
        {
            // The order of checks decides which wrapper a node gets if it matches more than one
            // view model type.
            var component = node as ControllerComponentNodeViewModel;
            if (component != null)
            {
                return ScriptingDriveConfigurationComponent.FromControllerComponent(component, this.Container);
            }

            var controller = node as GenericDtmViewModel;
            if (controller != null)
            {
                return ScriptingDriveConfigurationComponent.FromDtm(controller, this.Container);
            }

            var driveUnit = node as DriveNodeViewModel;
            if (driveUnit != null)
            {
                return ScriptingDriveConfigurationDriveUnit.FromDrive(driveUnit, this.Container);
            }

            var couplingGroup = node as CouplingGroupNodeViewModel;
            if (couplingGroup != null)
            {
                return ScriptingDriveConfigurationDriveUnit.FromCouplingGroup(couplingGroup, this.Container);
            }

            var conveyor = node as ConveyorViewModel;
            if (conveyor != null)
            {
                return ScriptingDriveConfigurationDriveUnit.FromConveyor(conveyor, this.Container);
            }

            // Any node type not listed above makes every enumeration of nodes or links throw, not
            // just the lookup of that node.
            throw new InvalidOperationException($"Unknown node type {node.GetType()}.");
        }

        /// <summary>
        ///     Gets a link between two nodes.
        /// </summary>
        /// <param name="sourceName">The name of the source of the link</param>
        /// <param name="destinationName">The name of the destination of the link.</param>
        /// <param name="linkType">The type of the link.</param>
        /// <returns>The scripting wrapper for the link if there is a link of the given type between the given nodes.</returns>
        protected IScriptingDriveConfigurationLink GetLink(string sourceName, string destinationName, LinkType linkType)
        {
            // Name comparison here is ordinal and case-sensitive, unlike GetNode, which ignores
            // case; returns null when no link of that type connects the two nodes.
            return this.GetLinks()
                .FirstOrDefault(l => l.Type == linkType && l.Source.Name.Equals(sourceName) &&
                                     l.Destination.Name.Equals(destinationName));
        }

        /// <summary>
        ///     Gets a node by name and the given type.
        /// </summary>
        /// <typeparam name="T">The type of the node to get.</typeparam>
        /// <param name="name">The name of the node to get.</param>
        /// <returns>The node if the node could be found.</returns>
        protected T GetNode<T>([NotNull] string name) where T : IScriptingDriveConfigurationNode
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            foreach (NodeViewModel node in this.DriveModel.AllNodes)
            {
                IScriptingDriveConfigurationNode scriptingNode = this.CreateScriptingNode(node);
                // The first node matching both the type and the name, ignoring case, wins; a name
                // matching a node of another type is skipped, not an error.
                if (scriptingNode is T && name.Equals(scriptingNode.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return (T) scriptingNode;
                }
            }
            // Thrown only after every node has been wrapped and checked, so an unknown node type
            // throws InvalidOperationException before this point.
            throw new KeyNotFoundException($"No node found with name \"{name}\" and type \"{typeof(T).Name}\".");
        }

        /// <summary>
        ///     Gets all nodes.
        /// </summary>
        /// <returns>All nodes.</returns>
        protected IEnumerable<IScriptingDriveConfigurationNode> GetNodes()
        {
            foreach (NodeViewModel node in this.DriveModel.AllNodes)
            {
                // Lazy iterator: wrappers are created on demand, and the model's node list is read
                // while enumerating.
                yield return this.CreateScriptingNode(node);
            }
        }

        /// <summary>
        ///     Updates the controller configuration after changes (avoids further actions for the later scripting cache)
        /// </summary>
        protected void Update()
        {
            this.DriveModel.RefreshView("Script");
        }

        /// <summary>
        ///     Creates a scripting wrapper for a wire.
        /// </summary>
        /// <param name="link">The wire to wrap.</param>
        /// <returns>
        ///     The scripting wrapper for the link.
        /// </returns>
        private IScriptingDriveConfigurationLink CreateScriptingLink(MadaWire link)
        {
            // First throws InvalidOperationException if a wire refers to an id that has no node in
            // the model.
            IScriptingDriveConfigurationNode source = this.CreateScriptingNode(this.DriveModel.AllNodes.First(n => n.Id.Equals(link.From)));
            IScriptingDriveConfigurationNode destination = this.CreateScriptingNode(this.DriveModel.AllNodes.First(n => n.Id.Equals(link.To)));

            return new ScriptingDriveConfigurationLink(this.Container, link, source, destination);
        }
    }
}
