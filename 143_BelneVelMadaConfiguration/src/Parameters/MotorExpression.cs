/*
 * Presents a motor expression node as typed properties for current, voltage, version, maximum
 * speed, a special-case key and the original file name and data. Each property is fetched on first
 * read through GetPropertyDescription with the class's Path constant and a fixed key, then cached
 * in its field. ToString joins voltage, current, version and, when present, the special-case key
 * into a short label. SetDisplayName writes straight to the underlying node.
 */
using System;
using System.IO;
using Syritia.Components;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class MotorExpression : NodeParameters, IMotorExpression
    {
        private const string Path = "";
        private IProperty<int> current;
        private IProperty<double> maxSpeed;
        private IProperty<string> originalData;
        private IProperty<string> originalFileName;
        private IProperty<string> specialCaseKey;
        private IProperty<int> version;
        private IProperty<int> voltage;

        public MotorExpression(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
                : base(propertiesAccessor, accessRightsManager, context)
        {
        }

        public IProperty<int> Current
        {
            // Every property here follows this pattern: the field stays null until the first read,
            // and afterwards the same wrapper is returned.
            get { return current ?? (current = this.GetPropertyDescription<int>(Path, "Current")); }
        }

        public IProperty<int> Voltage
        {
            get { return voltage ?? (voltage = this.GetPropertyDescription<int>(Path, "Voltage")); }
        }

        public IProperty<string> SpecialCaseKey
        {
            get { return specialCaseKey ?? (specialCaseKey = this.GetPropertyDescription<string>(Path, "SpecialCaseKey")); }
        }

        public IProperty<string> OriginalFileName
        {
            get { return originalFileName ?? (originalFileName = this.GetPropertyDescription<string>(Path, "OriginalFileName")); }
        }

        public IProperty<string> OriginalData
        {
            get { return originalData ?? (originalData = this.GetPropertyDescription<string>(Path, "OriginalData")); }
        }

        public IProperty<double> MaxSpeed
        {
            get { return maxSpeed ?? (maxSpeed = this.GetPropertyDescription<double>(Path, "MaxSpeed")); }
        }

        public IProperty<int> Version
        {
            get { return version ?? (version = this.GetPropertyDescription<int>(Path, "Version")); }
        }

        public void SetDisplayName(string name)
        {
            // Sets the node's DisplayName directly, not through any of the property wrappers.
            PropertiesAccessor.Node.DisplayName = name;
        }

        public override string ToString()
        {
            // Reads the Voltage, Current and Version values directly, so 400, 12 and 3 give 400V,
            // 12A, V3; MaxSpeed is not part of the label.
            var result = string.Format("{0}V, {1}A, V{2}", Voltage.Value, Current.Value, Version.Value);
            // The key is appended only if it exists and is not blank, so a key of HT turns the
            // example into 400V, 12A, V3, HT.
            if (SpecialCaseKey.Exists && (!string.IsNullOrWhiteSpace(SpecialCaseKey.Value)))
            {
                result += ", " + SpecialCaseKey.Value;
            }
            return result;
        }
    }
}
