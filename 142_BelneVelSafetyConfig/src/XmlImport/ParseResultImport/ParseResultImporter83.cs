namespace BelneVel.SafetyConfig.XmlImport.ParseResultImport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Components;

    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.SafeGridParameters;

    /// <summary>
    /// This importer is used from RobotOS version 8.3 on. Because of the inverted safety objects
    /// it is necessary to import the values for axes by temporarily change the order before.
    /// </summary>
    public class ParseResultImporter83 : ParseResultImporter82, IParseResultImporter
    {
        /// <summary>
        /// The base class keeps its copy private, so this one is needed to reach AxisData.
        /// </summary>
        private readonly IXmlImportModel xmlImportModel;

        public ParseResultImporter83(IXmlImportModel xmlImportModel)
            : base(xmlImportModel)
        {
            this.xmlImportModel = xmlImportModel;
        }

        public override bool ImportSafetyProjectFromParseResult(ParseResult result, IProgress progress, Dictionary<string, IValueData> allValueData)
        {
            if (result?.ReadValues == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            if (result.Result != ResultType.Success && result.Result != ResultType.PartialSuccess)
            {
                throw new LocalizableException(new MessageInfo(ExceptionSource.Default, 916));
            }

            if (progress != null)
            {
                progress.Begin("Importing safety configuration", result.ReadValues.Count);
            }

            int progressStep = 1;
            // The copy lets entries be removed once written while result.ReadValues is being
            // enumerated. This way no entry is written twice, and the source collection is never
            // modified during enumeration.
            var leftValues = new Dictionary<string, ParseResult.ParseEntry>(result.ReadValues);

            var rangeAxisParameter = new AxisRangeParameter(null);

            // Modify the COUNT and ORDER of the axis monitoring spaces
            foreach (var axisEnabledEntry in result.ReadValues.Where(x => x.Key != null && rangeAxisParameter.RangesAxesEnabledRegex.IsMatch(x.Key)))
            {
                // A flag with no Result, or one CheckAxisIsEnabled cannot read (null), stays in
                // leftValues and is written with the other values.
                if (axisEnabledEntry.Value?.Result != null)
                {
                    bool? axisEnabled = rangeAxisParameter.CheckAxisIsEnabled(axisEnabledEntry.Value.Result.Value);
                    if (axisEnabled.HasValue && axisEnabled == false)
                    {
                        this.WriteParseEntries(axisEnabledEntry.Key, axisEnabledEntry.Value, progress, progressStep++, allValueData);
                        leftValues.Remove(axisEnabledEntry.Key);
                    }
                }
            }

            foreach (var axisEnabledEntry in result.ReadValues.Where(x => x.Key != null && rangeAxisParameter.RangesAxesEnabledRegex.IsMatch(x.Key)))
            {
                if (axisEnabledEntry.Value?.Result != null)
                {
                    bool? axisEnabled = rangeAxisParameter.CheckAxisIsEnabled(axisEnabledEntry.Value.Result.Value);
                    if (axisEnabled.HasValue && axisEnabled == true)
                    {
                        this.WriteParseEntries(axisEnabledEntry.Key, axisEnabledEntry.Value, progress, progressStep++, allValueData);
                        leftValues.Remove(axisEnabledEntry.Key);
                    }
                }
            }

            // Modify all other values
            foreach (var value in leftValues)
            {
                this.WriteParseEntries(value.Key, value.Value, progress, progressStep++, allValueData);                
            }

            if (progress != null)
            {
                progress.End();
            }

            return true;
        }

        /// <summary>
        /// If a axis is readded the ORDER of the monitoring space axis array has still to be restored
        /// BUT first enabled and then the values!!
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="monitoringSpaceIndex"> The monitoring space index. </param>
        public override void SetValueToAxesObjects(string id, string newValue, int monitoringSpaceIndex)
        {
            var rangeAxisParameter = new AxisRangeParameter(null);
            // The number is one-based among the used axes only. Axis 3 is the third axis with
            // IsUsed set, not the third axis overall.
            uint axisNumber = ParsingTheIdHelper.GetOneBasedNumber(id, rangeAxisParameter);
            // A number of 0, or one beyond the count of used axes, is skipped silently.
            if (axisNumber <= 0)
            {
                return;
            }

            var activeAxes = this.AxisData.Axes.Where(oneAxis => oneAxis.IsUsed).ToList();
            if (activeAxes.Count < axisNumber)
            {
                return;
            }

            var axisInAxisData = activeAxes[(int)axisNumber - 1];
            var monitoringSpace = this.SpaceData.MonitoringSpaces[monitoringSpaceIndex];

            var ranges = monitoringSpace.Axes;

            bool isSetAsMonitoredAxis = ranges.Count(x => x.AxisRef != null && x.AxisRef.SafeGridAxisNumber == axisNumber) > 0;            
            bool valuesChanged = false;

            // Ids are rebuilt for this space and axis, so an id belonging to another space matches
            // none of the three.
            var isAxisEnabled = rangeAxisParameter.GetAxisEnabledId((uint)monitoringSpaceIndex  + 1, axisNumber).Equals(id);
            var isAxisLowerBound = rangeAxisParameter.GetAxisLowerBoundId((uint)monitoringSpaceIndex + 1, axisNumber).Equals(id);
            var isAxisUpperBound = rangeAxisParameter.GetAxisUpperBoundId((uint)monitoringSpaceIndex + 1, axisNumber).Equals(id);

            // Only "0" and "1" change monitoring, and only when the state actually differs. Any
            // other value leaves the axis as it is.
            if (isAxisEnabled && newValue == "0" && isSetAsMonitoredAxis)
            {
                monitoringSpace.SetAxisAsMonitored(axisInAxisData, false);
                valuesChanged = true;
            }

            if (isAxisEnabled && newValue == "1" && !isSetAsMonitoredAxis)
            {
                monitoringSpace.SetAxisAsMonitored(axisInAxisData, true);
                valuesChanged = true;
            }

            // This lookup runs after the enable step, so an axis enabled by this same id is
            // already found here.
            var axisInMonitoringSpace = ranges.FirstOrDefault(x => x.AxisRef != null && x.AxisRef.SafeGridAxisNumber == axisNumber);  // checking manually is not nice here but better than making it public in monitoringSpace
            if (axisInMonitoringSpace != null)
            {
                if (isAxisLowerBound)
                {
                    axisInMonitoringSpace.LowerBound.CurrentValue = newValue;
                    valuesChanged = true;
                }

                if (isAxisUpperBound)
                {
                    axisInMonitoringSpace.UpperBound.CurrentValue = newValue;
                    valuesChanged = true;
                }
            }

            // update the column to make the changes visible
            if (valuesChanged)
            {
                this.SpaceData.MonitoringSpaces[monitoringSpaceIndex].UpdateAxesView();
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
        protected override void SetValueToToolObjects(string id, string newValue)
        {
            int indexOfToolInData = (int)ParsingTheIdHelper.GetOneBasedNumber(id, new ToolParameter83(null)) - 1;
            if (id.EndsWith("Name"))
            { 
                this.ToolData.Tools[indexOfToolInData].NameValue.CurrentValue = newValue;
                return;
            }

            // This version also accepts the tool activation. Other ids still throw.
            if (id.EndsWith("enabled"))
            {                
                this.ToolData.Tools[indexOfToolInData].Activation.CurrentValue = newValue;
                return;
            }

            throw new ArgumentException("Invalid parameter id " + id + ".");
        }

        protected ISafetyAxisData AxisData
        {
            get { return this.xmlImportModel.AxisData; }
        }

        /// <summary>
        /// Unlike the base importer, an entry without a Result is reported in progress as "default"
        /// but never written.
        /// </summary>
        private void WriteParseEntries(string key, ParseResult.ParseEntry entry, IProgress progress, int progressStep, Dictionary<string, IValueData> allValueData)
        {
            string importValue = "default";

            if (entry.Result != null)
            {
                importValue = entry.Result.Value;
            }

            if (progress != null)
            {
                progress.Progress(progressStep, "Set: " + entry.KeyLabel + " to " + importValue);
            }

            if (entry.EqualityType == EqualityType.Differs && entry.Result != null)
            {
                if (allValueData.ContainsKey(key))
                {
                    allValueData[key].CurrentValue = entry.Result.Value;
                }
                else
                {
                    this.SetValueToViewModelObject(key, entry.Result.Value);
                }
            }
        }
    }
}
