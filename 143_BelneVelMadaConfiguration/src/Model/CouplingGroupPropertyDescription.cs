using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
    /// <summary>
    /// Exposes a string property as a bool: true when it exists. Setting it to true stores a new
    /// GUID string, and setting it to false removes the property.
    /// </summary>
    public class CouplingGroupPropertyDescription : IProperty<bool>
    {
        private readonly PropertyDescription<string> original;

        public CouplingGroupPropertyDescription(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, string path)
        {
            original = new PropertyDescription<string>(propertiesAccessor, accessRightsManager, path);
        }

        public bool Exists
        {
            get
            {
                return original.Exists;
            }
        }

        public bool IsExpandable
        {
            get
            {
                return original.IsExpandable;
            }
        }

        public bool IsRestorable
        {
            get
            {
                return original.IsRestorable;
            }
        }

        public bool IsVisible
        {
            get
            {
                return original.IsVisible;
            }
        }

        public bool IsWriteable
        {
            get
            {
                return original.IsWriteable;
            }
        }

        public string Name
        {
            get
            {
                return original.Name;
            }
        }

        public string Path
        {
            get
            {
                return original.Path;
            }
        }

        /// <summary>
        /// The value is derived from existence alone. The setter does nothing, so changes have to
        /// go through SetValue.
        /// </summary>
        public bool Value
        {
            get
            {
                return original.Exists;
            }
            set
            {
            }
        }

        public void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries)
        {
            // Rights are applied only when the property exists; otherwise the entries are ignored
            // with no error.
            if (Exists)
            {
                foreach (AccessRightEntry entry in accessRightEntries)
                {
                    original.SetAccessRight(context, entry.ToolGuid, entry.AccessRightsToReset, entry.AccessRightsToSet);
                }
            }
        }

        /// <summary>
        /// Adds a specific property to the metaData
        /// </summary>
        /// <param name="key">The name/key of the metadata to add</param>
        /// <param name="value">The value of the metadata to add</param>
        public void AddMetaData(string key, object value)
        {
            original.AddMetaData(key, value);
        }

        public bool IsAllowedToWrite(IEnvironmentContext context)
        {
            return original.IsAllowedToWrite(context);
        }

        public void Remove()
        {
            original.Remove();
        }

        /// <summary>
        /// Changes the access rights of the given tool.
        /// </summary>
        /// <param name="context">A specific EnvironmentContext</param>
        /// <param name="toolGuid">The ToolGuid of the ObjectStore</param>
        /// <param name="accessRightsToReset">The access rights that will be changed from false to true (simple OR)</param>
        /// <param name="accessRightsToSet">The actual access rights that will be set to this property</param>
        public void SetAccessRight(IEnvironmentContext context, System.Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
        {
            original.SetAccessRight(context, toolGuid, accessRightsToReset, accessRightsToSet);
        }

        /// <summary>
        /// Sets the value for this property, which is the guid of the group if is set to true and removes this property in the object store if is set to false
        /// </summary>
        /// <param name="context">The EnvironmentContext.</param>
        /// <param name="value">The new value.</param>
        /// <returns>True of the operation was successful.</returns>
        public bool SetValue(IEnvironmentContext context, bool value)
        {
            // Returns false when nothing changes, that is, when the property already matches the
            // requested state. A second true never replaces the stored GUID.
            bool result;

            if (!Exists && value)
            {
                // Every creation stores a fresh GUID, so the stored string changes each time the
                // property is removed and set again.
                result = original.SetValue(context, System.Guid.NewGuid().ToString());
            }
            else if (Exists && !value)
            {
                Remove();
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sets value and access rights.
        /// </summary>
        /// <param name="context">mandatory, cannot be null, environment context for setting value(s)</param>
        /// <param name="value">mandatory, cannot be null, new value for this property</param>
        /// <param name="accessRightEntries">mandatory, cannot be null, list of access right entries</param>
        /// <returns>true if the setting was successful; otherwise false</returns>
        public bool SetValueAndAccessRights(IEnvironmentContext context, bool value, IList<AccessRightEntry> accessRightEntries)
        {
            bool result = SetValue(context, value);

            // Rights are applied only after a successful change that left the property in place,
            // which means only when it was just created. Removal and no-op calls skip them.
            if (Exists && result)
            {
                foreach (AccessRightEntry entry in accessRightEntries)
                {
                    original.SetAccessRight(context, entry.ToolGuid, entry.AccessRightsToReset, entry.AccessRightsToSet);
                }
            }

            return result;
        }
    }
}
