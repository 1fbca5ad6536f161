/*
 * Wraps one control parameter node and exposes its stored values as typed properties read through
 * the node's accessor, along with a list of parameter-set entries. Each property or list object is
 * built on its first read and kept in its field, so later reads return that same object. Name
 * prefers a stored DisplayName and otherwise falls back to the name given at construction. Access
 * rights and metadata are written straight to the underlying node.
 */
using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Parameters
{
    internal class ControlParameter : NodeParameters, IControlParameter
    {
        /// <summary>
        /// Serves both as the root path of the ParameterSets list and as the prefix of each entry's
        /// own path, so changing it moves the list and its entries together.
        /// </summary>
        private const string ParameterSetsPath = "ParameterSets";
        /// <summary>
        /// Name supplied by the creating factory. It is never changed after construction and serves
        /// as the fallback when no DisplayName is stored.
        /// </summary>
        private readonly string originalName;
        private IProperty<string> displayName;
        private IProperty<string> access;
        private IProperty<string> evalBoundary;
        private IProperty<uint> index;
        private IProperty<string> maxValue;
        private IProperty<string> minValue;
        private IPropertiesList<IProperty<string>> parameterSets;

        public ControlParameter(IPropertiesAccessor accessor, IAccessRightsManager accessRightsManager, IEnvironmentContext environmentContext, string name)
            : base(accessor, accessRightsManager, environmentContext)
        {
            this.originalName = name;
        }

        public string Name
        {
            // For example, a parameter created with the name "P1" and no DisplayName reports "P1".
            // Once a DisplayName exists, its value is returned instead.
            get { return DisplayName.Exists ? DisplayName.Value : originalName; }
            // Only DisplayName is written here; originalName stays untouched and remains the
            // fallback.
            set { DisplayName.Value = value; }
        }

        public IProperty<string> Access
        {
            get { return access ?? (access = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "Access")); }
        }

        public IProperty<string> EvalBoundary
        {
            get { return evalBoundary ?? (evalBoundary = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "EvalBoundary")); }
        }

        public IProperty<uint> Index
        {
            get { return index ?? (index = new PropertyDescription<uint>(this.PropertiesAccessor, accessRightsManager, "Index")); }
        }

        public IProperty<string> MaxValue
        {
            get { return maxValue ?? (maxValue = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "MaxValue")); }
        }

        public IProperty<string> MinValue
        {
            get { return minValue ?? (minValue = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "MinValue")); }
        }

        public IPropertiesList<IProperty<string>> ParameterSets
        {
            // Each entry is produced from its description by CreateParameterSetProperty.
            get { return parameterSets ?? (parameterSets = new ExtendedPropertiesList<IProperty<string>>(this.PropertiesAccessor, CreateParameterSetProperty, ParameterSetsPath)); }
        }

        private IProperty<string> DisplayName
        {
            get { return displayName ?? (displayName = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "DisplayName")); }
        }

        public void SetAccessRight(Guid toolGuid, AccessRights accessRights)
        {
            // Casting -1 sets every bit of the enum's underlying value. This overload therefore
            // passes a mask holding every flag as the reset argument and accessRights as the
            // rights to set. The unchecked context lets the constant conversion compile.
            this.SetAccessRight(toolGuid, unchecked((AccessRights)(-1)), accessRights);
        }

        public void SetAccessRight(Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
        {
            // Both masks go to the access rights manager together with this parameter's node and
            // the tool's Guid.
            accessRightsManager.SetAccessRightsForTool(Node, toolGuid, accessRightsToReset, accessRightsToSet);
        }

        public void AddMetaData(string key, object value)
        {
            Node.SetMetaDataValue(key, value);
        }

        private IProperty<string> CreateParameterSetProperty(IPropertyDescription propertyDescription, string name)
        {
            // The entry path joins ParameterSetsPath and the description's simple name with a
            // backslash. For example, a description named "S1" maps to "ParameterSets\S1".
            return new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, ParameterSetsPath + "\\" + ((IDomainObject)propertyDescription).SimpleName());
        }
    }
}
