/*
 * Wraps an option description for scripts, exposing its identifier as Name and its minimum version
 * as Version, and forwarding Remove to the domain object service. Equality is based on the wrapped
 * description, so two wrappers around the same description compare equal and hash alike even when
 * created separately.
 */
using System;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using BelneVel.Atoms.Device;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingOption : IScriptingOption, IEquatable<ScriptingOption>
    {
        private readonly IDomainObjectService domainObjectService;

        private readonly IOptionDescription optionDescription;

        public ScriptingOption([NotNull] IOptionDescription optionDescription, [NotNull] IDomainObjectService domainObjectService)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.optionDescription = optionDescription;
            this.domainObjectService = domainObjectService;
        }

        public bool Equals(ScriptingOption other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Uses static object.Equals, which returns true for the same reference and otherwise
            // calls the description's own Equals.
            return Equals(optionDescription, other.optionDescription);
        }

        public string Name => optionDescription.Identifier;

        public Version Version => optionDescription.MinVersion;

        public void Remove()
        {
            domainObjectService.Remove(optionDescription);
        }

        public static bool operator ==(ScriptingOption left, ScriptingOption right)
        {
            // Static object.Equals handles null on either side before calling the overridden
            // Equals(object), so null == null is true and null compared with an instance is false.
            return Equals(left, right);
        }

        public static bool operator !=(ScriptingOption left, ScriptingOption right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime type match is required, so an instance of a derived type never
            // equals a plain ScriptingOption through this method.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ScriptingOption)obj);
        }

        public override int GetHashCode()
        {
            // The hash follows the description so it agrees with Equals; the constructor rejects a
            // null description, so the fallback of 0 is not reached through it.
            return optionDescription?.GetHashCode() ?? 0;
        }
    }
}
