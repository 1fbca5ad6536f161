/*
 * Answers two questions about a simulated component: which motion modes it offers, and whether it
 * is a palletizing robot. It gets the answers by resolving the component's kinematic machine and
 * then reading either a Base64 protobuf property or the robot type reported by the Mada services.
 * Both queries share one per-component cache keyed by the component and the query name, and each
 * lookup first drops entries whose component has become invalid. Null or invalid components get
 * fixed defaults without touching the cache. Missing imports or services yield those defaults
 * instead of throwing, and such defaults are cached too.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using Google.Protobuf;
using Landalia.MachineConfig.Model;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.ViewModel;
using TelveVo.Create3D;

namespace LanviTix.MadaService
{
    [Export(typeof(IAdditionalMachineInfoProvider))]
    internal class AdditionalMachineInfoProvider : IAdditionalMachineInfoProvider
    {
        private readonly IAtomsResolver atomsResolver;
        private readonly ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// Values are stored as object; each query name always stores the same type, and the cast
        /// in GetOrAddCachedValue relies on that.
        /// </summary>
        private readonly ConcurrentDictionary<ComponentCacheKey, object> cache;

        /// <summary>
        /// Either import may be absent and stay null; every later use goes through a
        /// null-conditional call.
        /// </summary>
        [ImportingConstructor]
        public AdditionalMachineInfoProvider(
            [Import(AllowDefault = true)] IAtomsResolver atomsResolver,
            [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
        {
            this.atomsResolver = atomsResolver;
            this.componentFramework = componentFramework;

            this.cache = new ConcurrentDictionary<ComponentCacheKey, object>();
        }

        /// <summary>
        /// Fallback set returned when nothing narrower can be read, including for null or invalid
        /// components.
        /// </summary>
        public static readonly string[] AllMotionModes =
        {
            "#STANDARD",
            "#DYNAMIC",
            "#PATH",
            "#ECO",
        };

        public IEnumerable<string> GetAvailableMotionModes(ISimComponent component)
        {
            if (component is null || !component.IsValid)
            {
                return AllMotionModes;
            }

            // The type argument is IList<string> so that both the shared array and a built List
            // fit the same cached type.
            return GetOrAddCachedValue<IList<string>>(component, nameof(this.GetAvailableMotionModes), () =>
            {
                var kinematicMachine = this.atomsResolver?.GetDomainObject<IKinematicMachine>(component);

                if (kinematicMachine is null)
                {
                    return AllMotionModes;
                }

                return GetAvailableMotionModesFromKinematicMachine(kinematicMachine);
            });
        }

        public bool IsPalletizingRobot(ISimComponent component)
        {
            if (component is null || !component.IsValid)
            {
                return false;
            }

            return GetOrAddCachedValue(component, nameof(this.IsPalletizingRobot), () =>
            {
                var kinematicMachine = this.atomsResolver?.GetDomainObject<IKinematicMachine>(component);

                if (kinematicMachine is null)
                {
                    return false;
                }

                return this.IsPalletizingRobot(kinematicMachine);
            });
        }

        private static IList<string> GetAvailableMotionModesFromKinematicMachine(IKinematicMachine kinematicMachine)
        {
            // The property holds a Base64-encoded MotionModes protobuf message; an absent value
            // reads as empty.
            var fromBase64 = kinematicMachine.PropertiesRoot.GetValue<string>("Mada\\Model\\MotionModes", string.Empty);

            // Empty or whitespace input skips parsing and falls back to all four modes.
            var model = !string.IsNullOrWhiteSpace(fromBase64) ? MotionModes.Parser.ParseFrom(ByteString.FromBase64(fromBase64)) : null;
            if (model is null)
            {
                return AllMotionModes;
            }

            // STANDARD is always offered and the others follow in fixed order. Example:
            // Dynamic.Supported true, Path missing and Eco.Supported false give #STANDARD and
            // #DYNAMIC.
            var modes = new List<string>(4);
            modes.Add("#STANDARD");

            if (model.Dynamic != null)
            {
                if (model.Dynamic.Supported == true)
                {
                    modes.Add("#DYNAMIC");
                }
            }

            if (model.Path != null)
            {
                if (model.Path.Supported == true)
                {
                    modes.Add("#PATH");
                }
            }

            if (model.Eco != null)
            {
                if (model.Eco.Supported == true)
                {
                    modes.Add("#ECO");
                }
            }

            return modes;
        }

        private bool IsPalletizingRobot(IKinematicMachine kinematicMachine)
        {
            // Services come from the factory for an environment context built from the machine's
            // controller; a missing framework or factory leaves the result null.
            var kinematicMachineServices = this.componentFramework?.GetService<IMadaServicesFactory>()
                ?.GetMadaServices(new WorkVisualEnvironmentContext(kinematicMachine.Controller))
                .GetKinematicMachineServices(kinematicMachine);

            if (kinematicMachineServices is null)
            {
                return false;
            }

            // Both PAL and PAL3 robot types count as palletizing.
            return kinematicMachineServices.IsRobotType(RobotType.PAL)
                || kinematicMachineServices.IsRobotType(RobotType.PAL3);
        }

        /// <summary>
        /// Returns the stored value for this component and key, or runs create and stores its
        /// result. Because create runs only on a miss, the resolver and services are normally
        /// queried once per valid component and query.
        /// </summary>
        private T GetOrAddCachedValue<T>(ISimComponent component, string key, Func<T> create)
        {
            this.CleanupCache();

            var cacheKey = new ComponentCacheKey(component, key);

            if (this.cache.TryGetValue(cacheKey, out var value))
            {
                return (T) value;
            }

            var createdValue = create();

            // If another caller stored the same key meanwhile, TryAdd keeps the earlier value for
            // later lookups, while this call still returns its own created value.
            this.cache.TryAdd(cacheKey, createdValue);

            return createdValue;
        }

        /// <summary>
        /// Runs on every cache lookup, so entries for components that became invalid are released
        /// at the next query.
        /// </summary>
        private void CleanupCache()
        {
            foreach (var key in this.cache.Keys.Where(c => !c.Component.IsValid).ToArray())
            {
                this.cache.TryRemove(key, out _);
            }
        }

        /// <summary>
        /// Identifies a cache entry by component equality plus the query name, with the name
        /// compared as an ordinal string.
        /// </summary>
        private class ComponentCacheKey : IEquatable<ComponentCacheKey>
        {
            public ComponentCacheKey(ISimComponent component, string key)
            {
                this.Component = component ?? throw new ArgumentNullException(nameof(component));
                this.Key = key ?? throw new ArgumentNullException(nameof(key));
            }

            public bool Equals(ComponentCacheKey other)
            {
                if (other is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return this.Component.Equals(other.Component) && this.Key == other.Key;
            }

            public ISimComponent Component { get; }

            private string Key { get; }

            public static bool operator ==(ComponentCacheKey left, ComponentCacheKey right) => Equals(left, right);

            public static bool operator !=(ComponentCacheKey left, ComponentCacheKey right) => !Equals(left, right);

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                // Requires an exact type match, so an instance of a derived type never compares
                // equal.
                if (obj.GetType() != this.GetType())
                {
                    return false;
                }

                return this.Equals((ComponentCacheKey) obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Multiplying by 397 before the XOR spreads the component hash; unchecked lets
                    // the product wrap instead of throwing on overflow.
                    return (this.Component.GetHashCode() * 397) ^ this.Key.GetHashCode();
                }
            }
        }
    }
}
