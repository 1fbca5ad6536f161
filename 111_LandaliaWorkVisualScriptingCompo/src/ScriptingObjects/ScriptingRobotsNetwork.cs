/*
 * Wraps a robots network for scripts, exposing its display name, time master, member controllers
 * and robot teams. The constructor builds one ScriptingRoboTeamsCollection bound to this wrapper,
 * and that collection reads the network back through it. Controller lists are reread from the
 * network on each access and wrapped anew. Adding controllers, setting the time master and
 * deleting the network go through the domain object service.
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
    internal class ScriptingRobotsNetwork : ScriptingObject, IScriptingRobotsNetwork
    {
        private readonly IDomainObjectService domainObjectService;

        public ScriptingRobotsNetwork([NotNull] IContainer container, [NotNull] IDomainObjectService domainObjectService, [CanBeNull] IRobotsNetwork originalObject)
            : base(container, originalObject)
        {
            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.domainObjectService = domainObjectService;
            // Passing this lets the team collection unwrap the same network on each access instead
            // of keeping its own reference.
            RoboTeams = new ScriptingRoboTeamsCollection(container, domainObjectService, this);
        }

        public IScriptingController TimeMaster
        {
            // A new ScriptingController wrapper is built from the network's current time master on
            // every read.
            get { return new ScriptingController(this.Container, this.RobotsNetwork.TimeMaster, this.domainObjectService); }

            set
            {
                // A null assignment is ignored; otherwise the service is asked to make the
                // unwrapped device controller the network's time master.
                if (value != null && this.TimeMaster != value)
                {
                    this.domainObjectService.SetTimeMaster(this.RobotsNetwork, value.GetOriginalObject<IDeviceController>());
                }
            }
        }

        public string DisplayName
        {
            get { return RobotsNetwork.DisplayName; }
            set
            {
                // The assignment is skipped when the name is unchanged.
                if (RobotsNetwork.DisplayName != value)
                {
                    RobotsNetwork.DisplayName = value;
                }
            }
        }

        public IScriptingRoboTeamsCollection RoboTeams { get; }

        public void Remove()
        {
            // Deleting the network itself goes through the domain object service.
            this.domainObjectService.Remove((IRobotsNetwork)this.OriginalObject);
        }

        public void RemoveController(params IScriptingController[] controllers)
        {
            foreach (var controller in controllers)
            {
                // Each wrapper is unwrapped and removed directly from the network's Controllers
                // collection, not through the domain object service that AddController uses.
                var deviceController = controller.GetOriginalObject<IDeviceController>();
                (RobotsNetwork.Controllers).Remove(deviceController);
            }
        }

        public IScriptingController this[int index]
        {
            get
            {
                var deviceControllers = this.RobotsNetwork.Controllers;
                // Both negative and past-end indexes become a ScriptException here; e.g. with 2
                // controllers, -1 and 2 both throw.
                if (deviceControllers.Count <= index || index < 0)
                {
                    throw new ScriptException(string.Format("A controller with index {0} does not exist", index));
                }

                return new ScriptingController(this.Container, deviceControllers[index], this.domainObjectService);
            }
        }

        public IScriptingController this[string name]
        {
            get
            {
                // Matches either the internal name or the display name; the first controller in
                // network order wins.
                var controller = RobotsNetwork.Controllers.FirstOrDefault(c => c.Name == name || c.DisplayName == name);
                if (controller == null)
                {
                    throw new ScriptException("A controller with name " + name + " does not exist");
                }

                return new ScriptingController(Container, controller, domainObjectService);
            }
        }

        public IEnumerator<IScriptingController> GetEnumerator()
        {
            foreach (var deviceController in RobotsNetwork.Controllers)
            {
                yield return new ScriptingController(Container, deviceController, domainObjectService);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddController(params IScriptingController[] controllers)
        {
            foreach (var controller in controllers)
            {
                var robotsNetwork = (IRobotsNetwork)this.OriginalObject;
                // Uses the untyped GetOriginalObject with a cast, so a wrapper around anything
                // other than a device controller throws InvalidCastException at this point.
                var deviceController = (IDeviceController)controller.GetOriginalObject();

                this.domainObjectService.Add(robotsNetwork, deviceController);
            }
        }


        /// <summary>
        /// Shared cast used by most members; Remove and AddController cast OriginalObject to the
        /// same type directly.
        /// </summary>
        internal IRobotsNetwork RobotsNetwork => (IRobotsNetwork)this.OriginalObject;
    }
}
