/*
 * Wraps one global control parameter node and exposes its stored strings and index as typed
 * properties read through the node's accessor. Each property object is created on its first read
 * and kept in its field, so later reads return the same object. Name prefers a stored DisplayName
 * and falls back to the name supplied at construction; setting Name writes DisplayName only.
 */
using System;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class GlobalControlParameter : NodeParameters, IGlobalControlParameter
    {
        /// <summary>
        /// Simple name supplied by the creating factory. The Name setter never changes it, so it
        /// stays available as the fallback.
        /// </summary>
        private readonly string originalName;
        private IProperty<string> displayName;
        private IProperty<string> access;
        private IProperty<string> evalBoundary;
        private IProperty<uint> index;
        private IProperty<string> maxValue;
        private IProperty<string> minValue;
        private IProperty<string> type;
        private IProperty<string> value;

        public GlobalControlParameter(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext environmentContext, string name)
            : base(propertiesAccessor, accessRightsManager, environmentContext)
        {
            this.originalName = name;
        }

        public string Name
        {
            // For example, a parameter created as "G1" with no DisplayName reports "G1". Once
            // DisplayName exists, its value wins.
            get { return DisplayName.Exists ? DisplayName.Value : originalName; }
            // Inside this setter, value is the setter's argument, which hides the field also named
            // value.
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

        public IProperty<string> Type
        {
            // Type and Value exist only on this class. ControlParameter instead carries
            // ParameterSets and the access right and metadata methods.
            get { return type ?? (type = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "Type")); }
        }

        public IProperty<string> Value
        {
            // Inside a getter there is no implicit value parameter, so value here refers to the
            // field.
            get { return value ?? (value = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "Value")); }
        }

        private IProperty<string> DisplayName
        {
            get { return displayName ?? (displayName = new PropertyDescription<string>(this.PropertiesAccessor, accessRightsManager, "DisplayName")); }
        }
    }
}
