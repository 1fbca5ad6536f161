/*
 * Static helpers that read a system path property from a property container, fetch services from
 * the component framework held in the IoC container, and check a set of components for a component
 * whose two system paths match.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Caliburn.Micro;
using BelneVel.Atoms.Device;
using TelveVo.Create3D;
using TelveVo.UX.Shared;


namespace LanviTix.FieldBus
{
    public static class Utils
    {
        #region assets extensions
        internal const string WoVSystemPathPropertyName = "WoVSystemPath";
        internal const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";

        /// <summary>
        /// Returns the value's text only when the property exists and its value is neither null nor
        /// whitespace. A missing property, a null Properties collection, a null value or a blank
        /// value all give null.
        /// </summary>
        internal static string GetWoVSystemPath(
            this IPropertyContainer container,
            string propertyName = WoVSystemPathPropertyName)
        {
            var property = container.Properties?.FirstOrDefault(p => p.Name == propertyName);

            if ( property is not null && property.Value is not null && string.IsNullOrWhiteSpace(property.Value.ToString()) is false )
            {
                return property.Value.ToString();
            }

            return null;
        }


        #endregion
        #region Simulation

        /// <summary>
        /// Resolves the framework from IoC on every call; a service that is absent or of another
        /// type gives null through the "as" cast.
        /// </summary>
        internal static T GetAfService<T>() where T : class
        {
            var syritia = IoC.Get<ISyritiaComponentFramework>();
            return syritia.GetService(typeof(T)) as T;
        }

        internal static T GetService<T>(this ISyritiaComponentFramework componentFramework) where T : class
        {
            return componentFramework.GetService(typeof(T)) as T;
        }
        #endregion

        /// <summary>
        /// Returns true as soon as any one component has equal system and device controller paths,
        /// and false for an empty sequence. Both lookups return null when a property is missing or
        /// blank, so a component that has neither property compares null == null and gives true.
        /// </summary>
        public static bool IsSameController(IEnumerable<ISimComponent> simComponents)
        {
            foreach ( var simComponent in simComponents )
            {
                var first = simComponent.GetWoVSystemPath();
                var second = simComponent.GetWoVSystemPath(WoVDeviceControllerSystemPathPropertyName);
                if ( first == second )
                {
                    return true;
                }
            }

            return false;
        }


    }

}
