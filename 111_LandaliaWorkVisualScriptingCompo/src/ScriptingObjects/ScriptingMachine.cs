/*
 * Wraps a kinematic machine for scripts. Name reads and writes go to the machine, removal goes
 * through the domain object service, and the machine's kinematic nodes are exposed as axis
 * wrappers. Equality is decided by the wrapped machine, and the hash code comes from it alone, so
 * two wrappers around the same machine compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingMachine : ScriptingObject, IScriptingMachine, IEquatable<ScriptingMachine>
    {
        protected readonly ILogger logger = LoggerFactory.GetLogger<ScriptingMachine>();

        public ScriptingMachine([NotNull] IContainer container, [NotNull] IKinematicMachine machine,
            [NotNull] IDomainObjectService domainObjectService)
            : base(container, machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException("domainObjectService");
            }

            Machine = machine;
            DomainObjectService = domainObjectService;
        }

        #region Implementation of IEquatable<ScriptingMachine>

        /// <summary>
        /// Compares the wrapped machines with object.Equals, so the machine type's own equality
        /// decides. Unlike Equals(object), this overload makes no runtime type check.
        /// </summary>
        public bool Equals(ScriptingMachine other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Machine, other.Machine);
        }

        #endregion

        #region Implementation of IScriptingMachine

        public string DisplayName
        {
            get { return Machine.DisplayName; }
            set
            {
                string oldName = Machine.DisplayName;
                // An unchanged name returns early, so the machine is not written and no trace is
                // logged.
                if (oldName == value)
                {
                    return;
                }

                Machine.DisplayName = value;
                logger.Trace("Changed display name of machine from " + oldName + " to " + value + ".");
            }
        }

        public string OriginalCatalogName
        {
            get { return Machine.GetOriginalCatalogName(); }
        }

        public string OriginalName
        {
            get { return Machine.GetOriginalName(); }
        }

        public void Remove()
        {
            // Removal goes through the domain object service, not the machine itself. The trace
            // afterwards still reads Machine.Name from the removed object.
            DomainObjectService.Remove(Machine);
            logger.Trace("Removed machine " + Machine.Name + ".");
        }

        public IEnumerable<IScriptingMachineAxis> Axes
        {
            // Lazy and not cached: each enumeration builds new axis wrappers, and each of those
            // takes a snapshot of its drives.
            get { return Machine.KinematicNodes.Select(n => new ScriptingMachineAxis(Container, n)); }
        }

        #endregion

        protected IDomainObjectService DomainObjectService { get; }

        protected IKinematicMachine Machine { get; }

        #region Overrides of ScriptingObject

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so through this overload a subclass instance
            // never equals a base ScriptingMachine.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ScriptingMachine) obj);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: wrappers around the same machine share its hash code.
            return Machine == null ? 0 : Machine.GetHashCode();
        }

        #endregion
    }
}
