namespace BelneVel.SafetyConfig.XmlImport.ParseResultImport
{
    using System;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.SafeGridParameters;

    public class ParseResultImporter : ParseResultImporter83, IParseResultImporter
    {
        public ParseResultImporter(IXmlImportModel xmlImportModel)
            : base(xmlImportModel)
        {
        }

        /// <summary>
        /// This method parses the given parameter-identification. Then it sets either the coordinates or the radius for the
        /// calculation-sphere in the especial tool-calculation-sphere-pool.
        /// </summary>
        /// <param name="id">The id should identify an parameter that denotes a point or a radius of a tool-calculation-sphere.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        /// <param name="toolIndex">A number which describes at which position in the current tool .</param>
        public override bool SetValueToSpherePoolObjects(string id, string newValue, int toolIndex)
        {
            // The tool's sphere pool may grow by exactly one. With 2 spheres, number 3 adds a new
            // sphere, while number 4 returns false and makes the caller throw.
            var toolSphereIdInstance = new ToolSphereParameter(null);
            uint sphereNumberInId = ParsingTheIdHelper.GetOneBasedNumber(id, toolSphereIdInstance);

            var spherePool = this.ToolData.Tools[toolIndex].Spheres;

            if (sphereNumberInId > spherePool.Count + 1)
            {
                // cancel writing this sphere value 
                return false;
            }

            ISafetyToolSphere currentSpherePoolElement;
            if (spherePool.Count >= sphereNumberInId)
            {
                currentSpherePoolElement = spherePool[(int)sphereNumberInId - 1];
            }
            else
            {
                // The tool must implement IDynamicSafetyTool, or this cast throws
                // InvalidCastException.
                currentSpherePoolElement = ((IDynamicSafetyTool)this.ToolData.Tools[toolIndex]).AddSphere();                
            }

            // the mandatory parameters are already handled via the new tool creation
            // the next lines handle the optional parameters. Currently done in this way
            // because the set-writing is not type-save.
            if (id.EndsWith("_enabled"))
            {
                currentSpherePoolElement.MonitoringEnabled.CurrentValue = newValue;
            }
            else if (id.EndsWith("_X"))
            {
                currentSpherePoolElement.CenterX.CurrentValue = newValue;
            }
            else if (id.EndsWith("_Y"))
            {
                currentSpherePoolElement.CenterY.CurrentValue = newValue;
            }
            else if (id.EndsWith("_Z"))
            {
                currentSpherePoolElement.CenterZ.CurrentValue = newValue;
            }
            else if (id.EndsWith("Radius"))
            {
                currentSpherePoolElement.Radius.CurrentValue = newValue;
            }
            else
            {
                Common.SCHelpers.TraceVerbose("Id '" + id + "' will be ignored.");
            }

            return true;
        }

        /// <summary>
        /// This method checks if the given ID-String indicates a tool-parameter or a safety-space-parameter and
        /// sets the gotten value on a probably corresponding ViewModel-object.
        /// </summary>
        /// <param name="id">The id should identify a parameter that denotes a point or a radius or a tool-calculation-sphere.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        public override void SetValueToViewModelObject(string id, string newValue)
        {
            NumberType actualIdType = ParsingTheIdHelper.GetTypeInformation(id);

            if (actualIdType != null)
            {
                if (actualIdType.Parent == null)
                {
                    return;
                }

                // Tool ids go to the private three-argument overload below, which handles names
                // and spheres. The two-argument tool overrides are not reached from here.
                if (actualIdType.Parent is IToolParameter)
                {
                    this.SetValueToToolObjects(id, newValue, actualIdType);
                }
                else if (actualIdType.Parent is IRangeMonitoringParameter)
                {
                    this.SetValueToMonitoringSpacesObjects(id, newValue, actualIdType);
                }
                else
                {
                    throw new ArgumentException("Invalid parameter id " + id + ".");
                }
            }
            else
            {
                throw new ArgumentException("Invalid parameter id " + id + ".");
            }
        }

        /// <summary>
        /// This method sets the specified and given value to an existing corresponding ViewModel-object,
        /// (corresponding: the parameter-id relates to a specific tool-parameter by its value or structure)
        /// e.g. "/Tool[2]/Name" or "/Tool[1]/Sphere[2]/Radius"
        ///                                                    Please note, that the last two elements belong to one object.
        /// For more information see the summary of the used parameter class "LandaliaSafetyParameters.ToolParameters".
        /// </summary>
        /// <param name="id">The id should identify a parameter that relates to a specific tool.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        /// <param name="actualIdType">The type of the parameter of the object.</param>
        private void SetValueToToolObjects(string id, string newValue, NumberType actualIdType)
        {
            var toolParam = new ToolParameter(null);
            int indexOfToolInData = (int)ParsingTheIdHelper.GetOneBasedNumber(id, toolParam) - 1;
            // This matches an id that ends with a slash or backslash followed by Name.
            if (id.EndsWith("/Name") || id.EndsWith("\\Name"))
            {
                this.ToolData.Tools[indexOfToolInData].NameValue.CurrentValue = newValue;
                return;
            }

            if (actualIdType.Child is IToolSphereParameter)
            {
                // A false result means the sphere number lies more than one past the pool, and it
                // is reported as an invalid id.
                if (!this.SetValueToSpherePoolObjects(id, newValue, indexOfToolInData))
                {
                    // adding a not mandatory tool because it is not available
                    throw new ArgumentException("Invalid parameter id " + id + ".");
                }
            }
            else
            {
                throw new ArgumentException("Invalid parameter id " + id + ".");
            }
        }
    }
}
