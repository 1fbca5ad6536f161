/*
 * Wraps a robot team for scripts, exposing its display name and member controllers and allowing
 * controllers to be added or removed and the team deleted. The team is cast once in the
 * constructor and kept in a field. The controller list is reread from the team on every access and
 * wrapped anew in ScriptingController objects. Membership changes and deletion are routed through
 * the domain object service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    internal class ScriptingRoboTeam : ScriptingObject, IScriptingRoboTeam
    {
        private readonly IDomainObjectService domainObjectService;

        private readonly IRoboTeam roboTeam;

        public ScriptingRoboTeam([NotNull] IContainer container, [CanBeNull] object originalObject, [NotNull] IDomainObjectService domainObjectService)
            : base(container, originalObject)
        {
            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.domainObjectService = domainObjectService;
            // The hard cast throws InvalidCastException at construction when the object is not an
            // IRoboTeam; a null object passes the cast and is stored as null.
            roboTeam = (IRoboTeam)originalObject;
        }

        public string DisplayName
        {
            get { return roboTeam.DisplayName; }
            set
            {
                // The assignment is skipped when the name is unchanged, so setting the same value
                // writes nothing to the team.
                if (roboTeam.DisplayName != value)
                {
                    roboTeam.DisplayName = value;
                }
            }
        }

        public IEnumerator<IScriptingController> GetEnumerator()
        {
            // As an iterator, this reads Controllers only when enumeration starts and creates each
            // wrapper as it is yielded.
            foreach (var deviceController in roboTeam.Controllers)
            {
                yield return new ScriptingController(Container, deviceController, domainObjectService);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IScriptingController this[int index]
        {
            get
            {
                var controllers = roboTeam.Controllers;
                // Only indexes at or past the end become a ScriptException; e.g. with 3
                // controllers, index 3 throws here.
                if (controllers.Count <= index)
                {
                    throw new ScriptException(string.Format("A controller with index {0} does not exist", index));
                }

                return new ScriptingController(Container, controllers[index], domainObjectService);
            }
        }

        public IScriptingController this[string name]
        {
            get
            {
                // Matches either the internal name or the display name; the first controller in
                // team order wins.
                var controller = roboTeam.Controllers.FirstOrDefault(c => c.Name == name || c.DisplayName == name);
                if (controller == null)
                {
                    throw new ScriptException("A controller with name " + name + " does not exist");
                }

                return new ScriptingController(Container, controller, domainObjectService);
            }
        }

        public void AddController(params IScriptingController[] controllers)
        {
            foreach (var controller in controllers)
            {
                // Controllers are handled in the order given, and each wrapper is unwrapped to its
                // device controller before the service adds it to this team.
                var originalController = controller.GetOriginalObject<IDeviceController>();
                domainObjectService.Add(roboTeam, originalController);
            }
        }

        public void Remove()
        {
            domainObjectService.Remove(roboTeam);
        }

        public void RemoveController(params IScriptingController[] controllers)
        {
            foreach (var controller in controllers)
            {
                var originalController = controller.GetOriginalObject<IDeviceController>();
                // The service receives only the controller, not this team, so which team the
                // controller leaves is decided by the service.
                domainObjectService.RemoveFromTeam(originalController);
            }
        }
    }
}
