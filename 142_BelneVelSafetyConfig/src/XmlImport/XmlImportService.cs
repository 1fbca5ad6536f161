/*
 * Validates a safety configuration XML file against the schema, parses it into a ParseResult, and
 * turns the parser's warnings, errors and infos into Entry objects a view can bind to. LoadXml
 * drives the sequence: it clears the previous state and validates through ValidateXml, whose
 * handler collects ValidationError entries. Only when none appeared does it call ParseXml, which
 * stores LastParseResult and copies its messages into InfoList. Exceptions during loading become
 * Error entries instead of escaping. ValidationPassed reads both afterwards, and
 * ImportSafetyProjectFromParseResult passes a result on to the revision-specific importer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using Syritia.Components;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using System.ComponentModel;
using BelneVel.SafetyConfig.XmlExport;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.XmlImport.ParseResultImport;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Reads data from the xml.
    /// Calls the XmlParser.
    /// ViewModel relevant.
    /// </summary>
    public class XmlImportService : INotifyPropertyChanged
    {
        private readonly IParseResultImporter parseResultImporter;
        private readonly ISafetyConfigXmlUtil safetyConfigXmlUtil;
        private readonly IXmlImportModel xmlImportModel;
        /// <summary>
        /// Null until a parse finishes; LoadXml resets it first, so after failed validation or an
        /// exception it stays null.
        /// </summary>
        private ParseResult lastParseResult;

        /// <summary>
        /// List with the error, messages and warnings from the ValidationHandler
        /// </summary>
        public List<Entry> InfoList { get; } = new List<Entry>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImportService"/> class.
        /// </summary>
        /// <param name="xmlImportModel">xmlImportModel</param>
        /// <param name="xmlImportParameterSet">xmlImportParameterSet</param>
        /// <param name="safetyConfigXmlUtil">safetyConfigXmlUtil</param>
        /// <param name="parseResultImporter">parseResultImporter</param>
        public XmlImportService(IXmlImportModel xmlImportModel, IXmlImportParameterSet xmlImportParameterSet, 
                                                ISafetyConfigXmlUtil safetyConfigXmlUtil, IParseResultImporter parseResultImporter)
        {
            if (xmlImportModel == null)
            {
                throw new ArgumentNullException("xmlImportModel");
            }

            if (xmlImportParameterSet == null)
            {
                throw new ArgumentNullException("xmlImportParameterSet");
            }

            if (safetyConfigXmlUtil == null)
            {
                throw new ArgumentNullException("safetyConfigXmlUtil");
            }

            if (parseResultImporter == null)
            {
                throw new ArgumentNullException("parseResultImporter");
            }

            this.xmlImportModel = xmlImportModel;
            // The parameter set is fixed for the service's lifetime and goes to every parser
            // created in ParseSafetyProjectFromXml.
            this.XmlImportParameterSet = xmlImportParameterSet;
            this.safetyConfigXmlUtil = safetyConfigXmlUtil;
            this.parseResultImporter = parseResultImporter;
        }

        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// last parsed result
        /// </summary>
        public ParseResult LastParseResult
        {
            get
            {
                return lastParseResult;
            }

            set
            {
                lastParseResult = value;
                // Raised on every set, including the reset to null at the start of LoadXml.
                FirePropertyChanged("LastParseResult");
            }
        }

        /// <summary>
        /// Indicates of the validation has passed or failed.
        /// </summary>
        /// <value><c>true</c> if [validation passed]; otherwise, <c>false</c>.</value>
        public bool ValidationPassed
        {
            get
            {
                // Without a parse result, or with one that has no read values, this is false; that
                // is the state after validation errors or an exception in LoadXml.
                if (this.InfoList == null || LastParseResult?.ReadValues == null)
                {
                    return false;
                }

                // Warnings and infos do not block; a single Error or ValidationError entry does.
                if (this.InfoList.Exists(x => x.Type == EntryType.Error) || this.InfoList.Exists(x => x.Type == EntryType.ValidationError))
                {
                    return false;
                }

                // Example: a PartialSuccess result with only warnings passes; any other ResultType
                // fails even when there are no error entries.
                return this.LastParseResult.Result == ResultType.Success || lastParseResult.Result == ResultType.PartialSuccess;
            }
        }

        public IXmlImportParameterSet XmlImportParameterSet { get; }

        /// <summary>
        /// Imports the safety project from parse result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="allValueData">is changed in this method. Has to contain all IValueData</param>
        /// <returns>is importing successful</returns>
        public bool ImportSafetyProjectFromParseResult(ParseResult result, IProgress progress, Dictionary<string, IValueData> allValueData)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            if (allValueData == null)
            {
                throw new ArgumentNullException("allValueData");
            }

            // allValueData is handed to the importer chosen for the revision in XmlImportFactory,
            // which may change it; the return value is that importer's own result.
            return parseResultImporter.ImportSafetyProjectFromParseResult(result, progress, allValueData);
        }

        /// <summary>
        /// Loads the XML project file into the View model.
        /// </summary>
        /// <param name="xmlPath">The path to the xml file.</param>
        /// <param name="currentValues">xbnlvalues from current parameters</param>
        public void LoadXml(string xmlPath, XDocument currentValues)
        {
            // Clearing first keeps messages from an earlier file apart from this one, and the
            // change is announced at once so bound views empty before validation runs.
            this.InfoList.Clear();
            FirePropertyChanged("InfoList");
            LastParseResult = null;

            try
            {
                // Stops before parsing when the schema handler reported anything; the
                // ValidationError entries already in InfoList are then the only output, and the
                // finally block still announces them.
                if (!ValidateXml(xmlPath))
                {
                    return;
                }

                ParseXml(xmlPath, currentValues);
            }
            catch (XmlException ex)
            {
                // Malformed XML, such as an unclosed tag, lands here, and the exception message
                // travels as the resource parameter.
                AddToInfoList(new ParseResult.MessageEntry("Error_InvalidXml", ex.Message), EntryType.Error);
            }
            catch (XmlSchemaException ex)
            {
                AddToInfoList(new ParseResult.MessageEntry("Error_InvalidSchema", safetyConfigXmlUtil.Schema.LocalPath, ex.Message), EntryType.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file or an exception thrown while parsing,
                // is reported as an Error entry instead of propagating.
                AddToInfoList(new ParseResult.MessageEntry("Error_UnknownError", ex.Message), EntryType.Error);
            }
            finally
            {
                // Runs on every exit path, including the early return after validation errors, so
                // listeners always hear of the final list.
                FirePropertyChanged("InfoList");
            }
        }

        /// <summary>
        /// Parses the safety project from XML.
        /// </summary>
        /// <param name="fullPathToXmlFile">The full path to XML file.</param>
        /// <param name="currentValues">xbnlvalues from current parameters</param>
        internal ParseResult ParseSafetyProjectFromXml(string fullPathToXmlFile, XDocument currentValues)
        {
            // An empty path is rejected with ArgumentNullException, just like a null one.
            if (String.IsNullOrEmpty(fullPathToXmlFile))
            {
                throw new ArgumentNullException("fullPathToXmlFile");
            }

            var deviceDescriptionIds = xmlImportModel.GetDeviceDescriptionIdDictionary();

            var safetyProductEnum = GetSafetyProductEnum();

            // Only axes flagged IsUsed are passed to the parser, as their SafeGridAxisNumber
            // values.
            var usedSafetyAxes = xmlImportModel.AxisData.Axes.Where(x => x.IsUsed).Select(x => x.SafeGridAxisNumber).ToList();
            // A new parser is configured for each call from the id dictionary, the chosen product,
            // the used axes and the parameter set; nothing is kept between parses.
            XmlImportParser xmlImportParser = new XmlImportParser(safetyProductEnum, this.XmlImportParameterSet, usedSafetyAxes, deviceDescriptionIds);
            
            // The parser gets both the current values and the file path; what it returns becomes
            // LastParseResult in ParseXml.
            return xmlImportParser.ParseAndFilter(currentValues, fullPathToXmlFile);
        }

        /// <summary>
        /// Adds to info list.
        /// </summary>
        private void AddToInfoList(ParseResult.MessageEntry entry, EntryType messageType)
        {
            // Each message type maps to its own Entry subclass, and all of them share the model's
            // Resources for later lookup of the text.
            Entry entry2;
            switch (messageType)
            {
                case EntryType.Warning:
                    entry2 = new WarningEntry(entry, xmlImportModel.Resources);
                    break;
                case EntryType.Error:
                    entry2 = new ErrorEntry(entry, xmlImportModel.Resources);
                    break;
                case EntryType.Info:
                    entry2 = new InfoEntry(entry, xmlImportModel.Resources);
                    break;
                case EntryType.ValidationError:
                    entry2 = new ValidationErrorEntry(entry, xmlImportModel.Resources);
                    break;
                default:
                    // Only reached for an EntryType value outside the four handled here; none of
                    // the calls in this class pass such a value.
                    throw new InvalidEnumArgumentException(string.Format("Unknown message type '{0}'", messageType));
            }

            this.InfoList.Add(entry2);
        }

        /// <summary>
        /// Fires a NotifyPropertyChanged Event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private SafetyProductEnum GetSafetyProductEnum()
        {
            // The checks run in a fixed priority and the first installed product wins: with
            // SafeOperation and SafeRangeMonitoring both installed the result is SafeOperation,
            // and with none installed it is None.
            if (xmlImportModel.SafeOperationInstalled)
            {
                return SafetyProductEnum.SafeOperation;
            }

            if (xmlImportModel.SafeRangeMonitoringInstalled)
            {
                return SafetyProductEnum.SafeRangeMonitoring;
            }

            if (xmlImportModel.SafeSingleBrakeInstalled)
            {
                return SafetyProductEnum.SafeSingleBrake;
            }

            if (xmlImportModel.SafeVelocityMonitoringInstalled)
            {
                return SafetyProductEnum.SafeVelocityMonitoring;
            }

            return SafetyProductEnum.None;
        }

        /// <summary>
        /// Parses the XML.
        /// </summary>
        /// <param name="xmlPath">The XML path.</param>
        /// <param name="currentValues">xbnlvalues from current parameters</param>
        private void ParseXml(string xmlPath, XDocument currentValues)
        {
            // Set before the loops; messages are then added in the order warnings, errors, infos,
            // which is their order in InfoList.
            this.LastParseResult = ParseSafetyProjectFromXml(xmlPath, currentValues);

            foreach (var warning in this.LastParseResult.Warnings)
            {
                AddToInfoList(warning, EntryType.Warning);
            }

            foreach (var error in this.LastParseResult.Errors)
            {
                AddToInfoList(error, EntryType.Error);
            }

            foreach (var info in this.LastParseResult.Infos)
            {
                AddToInfoList(info, EntryType.Info);
            }
        }

        /// <summary>
        /// Validates the XML.
        /// </summary>
        /// <param name="xmlPath">The XML path.</param>
        private bool ValidateXml(string xmlPath)
        {
            // SetLineInfo makes the loaded nodes carry line numbers, which the validation handler
            // reads through IXmlLineInfo.
            var xDocoment = XDocument.Load(xmlPath, LoadOptions.SetLineInfo);

            // Each problem reported to the handler becomes one ValidationError entry in InfoList.
            safetyConfigXmlUtil.ValidateXDocument(xDocoment, this.ValidationEventHandler);

            // InfoList was cleared in LoadXml, so any ValidationError entry found here came from
            // this validation.
            return !this.InfoList.Exists(x => x.Type == EntryType.ValidationError);
        }

        /// <summary>
        /// Handles the validation.
        /// </summary>
        /// <param name="sender1">The sender.</param>
        /// <param name="e">The <see cref="XmlSchemaException" /> instance containing the event data.</param>
        private void ValidationEventHandler(object sender1, ValidationEventArgs e)
        {
            // When the sender carries line info, e.g. a node loaded with SetLineInfo, the line
            // number joins the message parameters; otherwise a key without a line is used.
            var lineInfo = sender1 as IXmlLineInfo;
            if (lineInfo != null)
            {
                int lineNumber = lineInfo.LineNumber;
                AddToInfoList(new ParseResult.MessageEntry("ImportValidationErrorInLine", lineNumber, e.Message), EntryType.ValidationError);
            }
            else
            {
                AddToInfoList(new ParseResult.MessageEntry("ImportValidationError", e.Message), EntryType.ValidationError);
            }
        }
    }
}
