/*
 * Presents a servo expression node as typed properties for current, voltage, version, a
 * special-case key and the original file name and data. Each is fetched lazily through
 * GetPropertyDescription with the Path constant and a fixed key, then cached in its field. It has
 * the same shape as MotorExpression but no maximum speed. ToString builds a short label from the
 * values, and SetDisplayName sets the node's display name directly.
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

	public class ServoExpression : NodeParameters, IServoExpression
	{
        private const string Path = ""; 

        private IProperty<int> current;
        private IProperty<string> originalData;
		private IProperty<string> originalFileName;
		private IProperty<string> specialCaseKey;
        private IProperty<int> version;
        private IProperty<int> voltage;

		public ServoExpression(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
			: base(propertiesAccessor, accessRightsManager, context)
		{
		}

        public IProperty<int> Current
        {
            // The wrapper is created once, on first read, and returned from the field afterwards.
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

        public IProperty<int> Version
        {
            get { return version ?? (version = this.GetPropertyDescription<int>(Path, "Version")); }
        }

        public void SetDisplayName(string name)
        {
            PropertiesAccessor.Node.DisplayName = name;
        }

        public override string ToString()
		{
            // For Voltage 230, Current 5 and Version 2 the label starts as 230V, 5A, V2.
            var result = string.Format("{0}V, {1}A, V{2}", Voltage.Value, Current.Value, Version.Value);
			// The special-case key is appended after a comma only if it exists and holds
			// non-whitespace text; otherwise the label ends after the version.
			if (SpecialCaseKey.Exists && (!string.IsNullOrWhiteSpace(SpecialCaseKey.Value)))
			{
				result += ", " + SpecialCaseKey.Value;
			}
			return result;
        }
    }

}
