/*
 * Presents the robot teams of a robots network to scripts, indexable by position or name, and can
 * create new teams. It keeps no team list of its own: every access unwraps the owning scripting
 * network to its IRobotsNetwork and reads RoboTeams again. Each team is wrapped in a new
 * ScriptingRoboTeam that shares this collection's container and domain object service. Creation
 * goes through the domain object service, which receives the network, an optional name and the
 * unwrapped controllers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    internal class ScriptingRoboTeamsCollection : IScriptingRoboTeamsCollection
    {
        private readonly IContainer container;

        private readonly IDomainObjectService domainObjectService;

        /// <summary>
        /// The owning scripting network; ScriptingRobotsNetwork passes itself here, and every
        /// member reaches the real network through it.
        /// </summary>
        private readonly IScriptingRobotsNetwork robotsNetwork;

        public ScriptingRoboTeamsCollection([NotNull] IContainer container, [NotNull] IDomainObjectService domainObjectService, IScriptingRobotsNetwork robotsNetwork)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.container = container;
            this.domainObjectService = domainObjectService;
            this.robotsNetwork = robotsNetwork;
        }

        public IEnumerator<IScriptingRoboTeam> GetEnumerator()
        {
            foreach (var roboTeam in OriginalObject.RoboTeams)
            {
                yield return new ScriptingRoboTeam(container, roboTeam, domainObjectService);
            }
        }

        public IScriptingRoboTeam this[int index]
        {
            get
            {
                var teams = OriginalObject.RoboTeams;
                // Only indexes at or past the end become a ScriptException; e.g. with one team,
                // index 1 throws here.
                if (teams.Count <= index)
                {
                    throw new ScriptException(string.Format("A RoboTeam with index {0} does not exist", index));
                }

                return new ScriptingRoboTeam(container, teams[index], domainObjectService);
            }
        }

        public IScriptingRoboTeam this[string name]
        {
            get
            {
                // Matches either the internal name or the display name; the first team in network
                // order wins.
                var robotTeam = OriginalObject.RoboTeams.FirstOrDefault(t => t.Name == name || t.DisplayName == name);
                if (robotTeam == null)
                {
                    throw new ScriptException("A RoboTeam with name " + name + " does not exist");
                }

                return new ScriptingRoboTeam(container, robotTeam, domainObjectService);
            }
        }

        public IScriptingRoboTeam Create()
        {
            // Passes a null name and null controllers; the overload below turns the null
            // controllers into an empty array before calling the service.
            return Create(null, null);
        }

        public IScriptingRoboTeam Create(string name, params IScriptingController[] controllers)
        {
            // A null params array becomes an empty array so the service always receives an array;
            // each wrapper is unwrapped to its device controller.
            var devices = (controllers ?? new IScriptingController[0]).Select(c => c.GetOriginalObject<IDeviceController>()).ToArray();
            var roboTeam = domainObjectService.CreateRoboTeam(robotsNetwork.GetOriginalObject<IRobotsNetwork>(), name, devices);

            return new ScriptingRoboTeam(container, roboTeam, domainObjectService);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Evaluated on every use, so the collection always follows the network's current
        /// RoboTeams.
        /// </summary>
        private IRobotsNetwork OriginalObject => robotsNetwork.GetOriginalObject<IRobotsNetwork>();
    }
}
