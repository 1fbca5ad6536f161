namespace BelneVel.SafetyConfig.XmlImport.ParseResultImport
{
    using System;
    using System.Collections.Generic;

    using Syritia.Components;

    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Repositories;
    using BelneVel.SafetyConfig.SafeGridParameters;

    /// <summary>
    /// This importer is used for RobotOS <= 8.2.
    /// </summary>
    public class ParseResultImporter82 : IParseResultImporter
    {
        private readonly IXmlImportModel xmlImportModel;

        public ParseResultImporter82(IXmlImportModel xmlImportModel)
        {
            if (xmlImportModel == null)
            {
                throw new ArgumentNullException("xmlImportModel");
            }

            this.xmlImportModel = xmlImportModel;
        }

        /// <summary>
        /// Writes every entry marked Differs into the project, and returns true whenever it
        /// finishes. An id that cannot be placed throws and ends the import, and values already
        /// written stay written.
        /// </summary>
        public virtual bool ImportSafetyProjectFromParseResult(ParseResult result, IProgress progress, Dictionary<string, IValueData> allValueData)
        {
            if (result?.ReadValues == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // Only Success and PartialSuccess are imported. ListEmpty, NoDifferences and both
            // error states throw, so callers must check Result first to avoid the exception.
            if (result.Result != ResultType.Success && result.Result != ResultType.PartialSuccess)
            {
                throw new LocalizableException(new MessageInfo(ExceptionSource.Default, 916));
            }

            // Progress is optional. With 5 read values, the steps reported are 1 to 5, one per
            // entry, including entries that are not written.
            if (progress != null)
            {
                progress.Begin("Importing safety configuration", result.ReadValues.Count);
            }

            int progressStep = 1;
            foreach (var value in result.ReadValues)
            {
                string importValue = "default";

                if (value.Value.Result != null)
                {
                    importValue = value.Value.Result.Value;
                }

                if (progress != null)
                {
                    progress.Progress(progressStep++, "Set: " + value.Value.KeyLabel + " to " + importValue);
                }

                // Keys known to allValueData are set directly. All other keys need their id parsed
                // to find the matching tool or monitoring space object.
                if (value.Value.EqualityType == EqualityType.Differs)
                {
                    if (allValueData.ContainsKey(value.Key))
                    {
                        allValueData[value.Key].CurrentValue = importValue;
                    }
                    else
                    {
                        this.SetValueToViewModelObject(value.Key, importValue);
                    }
                }
            }

            if (progress != null)
            {
                progress.End();
            }

            return true;
        }

        public virtual void SetValueToAxesObjects(string id, string newValue, int monitoringSpaceIndex)
        {
            var rangeAxisParameter = new AxisRangeParameter(null);
            // The one-based axis number from the id indexes the monitoring space's Axes directly,
            // so axis 2 maps to Axes[1].
            uint axisNumber = ParsingTheIdHelper.GetOneBasedNumber(id, rangeAxisParameter) - 1;

            // Both suffix checks run independently. An id ending in neither is ignored.
            if (id.EndsWith("_LowerBound"))
            {
                this.SpaceData.MonitoringSpaces[monitoringSpaceIndex].Axes[(int)axisNumber].LowerBound.CurrentValue = newValue;
            }

            if (id.EndsWith("_UpperBound"))
            {
                this.SpaceData.MonitoringSpaces[monitoringSpaceIndex].Axes[(int)axisNumber].UpperBound.CurrentValue = newValue;
            }
        }

        /// <summary>
        /// This method parses the given parameter-identification. Then it sets either the coordinates or the radius for the
        /// calculation-sphere in the especial tool-calculation-sphere-pool.
        /// </summary>
        /// <param name="id">The id should identify an parameter that denotes a point or a radius of a tool-calculation-sphere.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        /// <param name="toolIndex">A number which describes at which position in the current tool .</param>
        public virtual bool SetValueToSpherePoolObjects(string id, string newValue, int toolIndex)
        {
            // Sphere pools are not supported for this version. ParseResultImporter overrides this
            // method.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method checks if the given ID-String indicates a tool-parameter or a safety-space-parameter and
        /// sets the gotten value on a probably corresponding ViewModel-object.
        /// </summary>
        /// <param name="id">The id should identify a parameter that denotes a point or a radius of a tool-calculation-sphere.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        public virtual void SetValueToViewModelObject(string id, string newValue)
        {
            NumberType actualIdType = ParsingTheIdHelper.GetTypeInformation(id);
            if (actualIdType != null)
            {
                // An id with type information but no parent is skipped silently. An unknown id, or
                // a parent that is neither tool nor range monitoring, throws.
                if (actualIdType.Parent == null)
                {
                    return;
                }

                if (actualIdType.Parent is IToolParameter)
                {
                    this.SetValueToToolObjects(id, newValue);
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

        protected ISafetySpaceData SpaceData
        {
            get { return this.xmlImportModel.SpaceData; }
        }

        protected ISafetyToolData ToolData
        {
            get { return this.xmlImportModel.ToolData; }
        }

        protected void SetValueToMonitoringSpacesObjects(string id, string newValue, NumberType actualIdType)
        {
            // The space index comes from the one-based number in the id, so space 1 maps to
            // MonitoringSpaces[0].
            int monitoringSpaceIndex = (int)ParsingTheIdHelper.GetOneBasedNumber(id, new RangeMonitoringParameter(null)) - 1;
            // The name suffix is tested before the child type, so a name id never reaches the axis
            // handling.
            if (id.EndsWith("Name"))
            {
                this.SpaceData.MonitoringSpaces[monitoringSpaceIndex].NameValue.CurrentValue = newValue;
            }
            else if (actualIdType.Child is IAxisRangeParameter)
            {
                this.SetValueToAxesObjects(id, newValue, monitoringSpaceIndex);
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
        /// For more information see the summary of the used parameter class "ToolParameter".
        /// </summary>
        /// <param name="id">The id should identify a parameter that relates to a specific tool.</param>
        /// <param name="newValue">The string with the (new) value that should be the actual value.</param>
        protected virtual void SetValueToToolObjects(string id, string newValue)
        {
            // This version only accepts tool names. Any other tool id throws.
            int indexOfToolInData = (int)ParsingTheIdHelper.GetOneBasedNumber(id, new ToolParameter83(null)) - 1;
            if (id.EndsWith("Name"))
            {
                this.ToolData.Tools[indexOfToolInData].NameValue.CurrentValue = newValue;
                return;
            }

            throw new ArgumentException("Invalid parameter id " + id + ".");
        }
    }
}
