/*
 * Compares an XML file chosen for import with the XML of the current configuration and builds one
 * ParseResult that holds, per parameter id, the current value, the imported value, the value to
 * apply and an equality type. ParseAndFilter parses the import document first and the current
 * document second through ParseDocumentToEntryType, which walks cell space, tools with spheres,
 * workspaces with axis and Cartesian ranges, and global parameters. Every value goes through
 * AddEntryAndMerge, whose merge step relies on that pass order. The merged result is then filtered
 * by the installed safety product and checked for sphere and axis consistency, which adds messages
 * or adjusts existing entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.SafetyProducts;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Class, which contains the parse methods for the <see cref="XmlImportViewModel"/>
    /// </summary>
    public class XmlImportParser
    {
        /// <summary>
        /// Source of every parameter id, label, regex and limit the parse and validate methods use.
        /// It is non-null after construction because the constructor rejects null.
        /// </summary>
        private readonly IXmlImportParameterSet xmlImportParameterSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImportParser"/> class
        /// </summary>
        /// <param name="installedSafetyProduct">Installed safety product enumeration value</param>
        /// <param name="xmlImportParameterSet">Repository, which contains the <see cref="IXmlImportParameterSet"/> Implementation</param>
        /// <param name="physicalAxesNumbers">List of physical Axes, which are available for import</param>
        /// <param name="idDictionary">Dictionary of parameterinfos nedded to search for labels</param>
        public XmlImportParser(
            SafetyProductEnum installedSafetyProduct,
            IXmlImportParameterSet xmlImportParameterSet,
            List<uint> physicalAxesNumbers,
            IDictionary<string, IParameterInfo> idDictionary)
        {
            // The parameter set and the id dictionary are dereferenced throughout parsing and
            // merging, so a null for either is rejected here. physicalAxesNumbers is stored as
            // given.
            if (xmlImportParameterSet == null)
            {
                throw new ArgumentNullException("xmlImportParameterSet");
            }

            if (idDictionary == null)
            {
                throw new ArgumentNullException("idDictionary");
            }

            this.InstalledSafetyProduct = installedSafetyProduct;

            // The firmware version comes from the parameter set's minimum, not from either XML
            // document, and it is fixed for the life of the parser.
            this.FirmwareVersion = xmlImportParameterSet.GeneralParameter.FirmwareVersionMin;
            this.xmlImportParameterSet = xmlImportParameterSet;
            // ParseAxesRange calls Contains on this list for every axis element it parses, so it
            // must be set before a document with an AxisRange is parsed.
            this.PhysicalAxesNumbers = physicalAxesNumbers;
            this.IdDictionary = idDictionary;
        }

        /// <summary>
        /// Gets the firmware version of the device
        /// </summary>
        private Version FirmwareVersion
        {
            // Read only by ValidateAxes, which runs the change-activation check when this version
            // is at least 8.3.
            get;
        }

        /// <summary>
        /// Gets the dictionary with all parameterinfos key is the Parameter Id
        /// </summary>
        private IDictionary<string, IParameterInfo> IdDictionary
        {
            // AddEntryAndMerge reads this only to fill an empty id label with the parameter's
            // Name. An id that is absent here keeps its empty label.
            get;
        }

        /// <summary>
        /// Gets the SafetyProduct of the Installed Safety e.g. independent SafeVmon+SOP
        /// </summary>
        private SafetyProductEnum InstalledSafetyProduct
        {
            // FilterXmlImportResult and IsCartesianRangeImportNotAllowed branch on this value.
            // SafeOperation turns off product filtering entirely.
            get;
        }

        /// <summary>
        /// Gets the physical axis numbers to be imported (robot)
        /// </summary>
        private List<uint> PhysicalAxesNumbers
        {
            // ParseAxesRange marks an axis whose number is not in this list as Error, in both the
            // import and the current pass.
            get;
        }

        /// <summary>
        /// parse import file and the current document, merge the result and filter the result after possible errors
        /// </summary>
        /// <param name="actualValues">The current document</param>
        /// <param name="filePathImportValues">The path of the file which should be imported</param>
        /// <returns><see cref="ParseResult"/> containing the Errors, Warnings and infos</returns>
        public ParseResult ParseAndFilter(XDocument actualValues, string filePathImportValues)
        {
            // Both passes write into this single instance, so entries for the same id from the two
            // documents meet in one ParseEntry.
            var mergedParseResult = new ParseResult();

            // When the file is missing, only the error is added and no document is parsed at all.
            // Filtering still runs on the empty result, so the "nothing to import" warning
            // follows, because no entry is ever counted as unfiltered.
            if (File.Exists(filePathImportValues))
            {
                // With DtdProcessing.Ignore and a null XmlResolver, a DOCTYPE is skipped rather
                // than processed, and no external entity or schema is fetched while loading.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XDocument importDoc;
                // The reader is disposed once the tree has been built. Malformed XML makes
                // XDocument.Load throw, and ParseAndFilter has no catch, so the exception reaches
                // the caller.
                using (var reader = XmlReader.Create(filePathImportValues, readerSettings))
                {
                    importDoc = XDocument.Load(reader);
                }

                // The import pass must run first. MergeAndSetEqualityType decides the final type
                // during the current pass by looking at the Imported value and the Error type that
                // the import pass already stored.
                this.ParseDocumentToEntryType(mergedParseResult, importDoc, ParseResult.ParseEntryType.ImportedValue);
                // actualValues is parsed even though it comes from the caller. A null document
                // would throw inside ParseDocumentToEntryType's try block, and the result would
                // then carry Error_UnknownError.
                this.ParseDocumentToEntryType(mergedParseResult, actualValues, ParseResult.ParseEntryType.CurrentValue);
            }
            else
            {
                mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ErrorXMLFileMissing", filePathImportValues));
            }

            // Filtering runs before validation. The validations below select entries by id regex
            // regardless of EqualityType, so filtered and Error entries still count toward sphere
            // and axis limits.
            this.FilterXmlImportResult(mergedParseResult);
            this.ValidateSpheres(mergedParseResult);
            // ValidateAxes can clear Result on axis bound entries and switch them between Equals
            // and Differs. It therefore has to run after both documents are merged.
            this.ValidateAxes(mergedParseResult);

            // The NoDifferences check reads the result only after filtering and validation have
            // changed equality types.
            if (mergedParseResult.Result == ResultType.NoDifferences)
            {
                mergedParseResult.Infos.Add(new ParseResult.MessageEntry("ThereAreNoDifferencesNothingToImport", null));
            }

            // CollectMessages runs after every Errors, Warnings and Infos addition in this method
            // and in the methods it calls.
            mergedParseResult.CollectMessages();

            return mergedParseResult;
        }

        /// <summary>
        /// Add an entry to the <see cref="ParseResult"/>. Equality type is set to Equals
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="idLabel">The ID of the entry</param>
        /// <param name="entry">The entry itself</param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        internal void AddEntryAndMerge(
            ParseResult mergedParseResult,
            ParseResult.ValueLabelPair idLabel,
            ParseResult.ValueLabelPair entry,
            ParseResult.ParseEntryType parseEntryType)
        {
            // Shorthand for the common case: the forced type is Equals and the entry carries no
            // pre-checked messages. Cell space and global parameters use this overload.
            this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, EqualityType.Equals, null, null, null);
        }

        /// <summary>
        /// Add an entry to the <paramref name="mergedParseResult"/>
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="idLabel">The ID of the entry</param>
        /// <param name="entry">The entry itself</param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="forcedEqualityType">forcedEqualityType of the entry</param>
        /// <param name="errorMessages">Error messages belonging to this entry, which have already been checked</param>
        internal void AddEntryAndMerge(
            ParseResult mergedParseResult,
            ParseResult.ValueLabelPair idLabel,
            ParseResult.ValueLabelPair entry,
            ParseResult.ParseEntryType parseEntryType,
            EqualityType forcedEqualityType,
            List<ParseResult.MessageEntry> errorMessages)
        {
            // Used by the tool, sphere, workspace, range and polygon parsers. They pass an Error
            // type and messages from their own index checks; warnings and infos stay null.
            this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, forcedEqualityType, errorMessages, null, null);
        }

        /// <summary>
        /// Add an entry to the <paramref name="mergedParseResult"/>
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="idLabel">The ID of the entry</param>
        /// <param name="entry">The entry itself</param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="forcedEqualityType">forcedEqualityType of the entry</param>
        /// <param name="errorMessages">Error messages belonging to this entry, which have already been checked</param>
        /// <param name="warningMessages">warning messages belonging to this entry, which have already been checked</param>
        /// <param name="infoMessages">info messages belonging to this entry, which have already been checked</param>
        internal void AddEntryAndMerge(
            ParseResult mergedParseResult,
            ParseResult.ValueLabelPair idLabel,
            ParseResult.ValueLabelPair entry,
            ParseResult.ParseEntryType parseEntryType,
            EqualityType forcedEqualityType,
            List<ParseResult.MessageEntry> errorMessages,
            List<ParseResult.MessageEntry> warningMessages,
            List<ParseResult.MessageEntry> infoMessages)
        {
            // The label is filled only when the caller passed none. For example, Cartesian range
            // ids are built with string.Empty, so they take the dictionary Name when the id is
            // known, and an unknown id keeps the empty label.
            if (string.IsNullOrEmpty(idLabel.Label) && this.IdDictionary.ContainsKey(idLabel.Value))
            {
                idLabel.Label = this.IdDictionary[idLabel.Value].Name;
            }

            // When AddEntry returns false, the pair is not merged. No messages are attached and no
            // equality type is set; only the global error naming the id is recorded.
            if (!mergedParseResult.AddEntry(idLabel, entry, parseEntryType))
            {
                mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportValueAlreadyExist", idLabel.Value));
                return;
            }

            // The entry is looked up by id after AddEntry, so in the current pass this is the same
            // object the import pass created for that id.
            var currentEntry = mergedParseResult.ReadValues[idLabel.Value];

            if (errorMessages != null)
            {
                // The messages are appended on each call. An id reached in both passes collects
                // the messages supplied by each pass.
                currentEntry.Errors.AddRange(errorMessages);
            }

            if (warningMessages != null)
            {
                currentEntry.Warnings.AddRange(warningMessages);
            }

            if (infoMessages != null)
            {
                currentEntry.Infos.AddRange(infoMessages);
            }

            // The merge runs last, so the forced type is applied after the entry holds both its
            // Imported and its Current value.
            this.MergeAndSetEqualityType(parseEntryType, currentEntry, forcedEqualityType);
        }

        /// <summary>
        /// Filter the <see cref="ParseResult"/> xml import result
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        internal void FilterXmlImportResult(ParseResult mergedParseResult)
        {
            // Unlike the parse helpers, this method is public to tests and other callers through
            // internal access, so it checks its argument explicitly.
            if (mergedParseResult == null)
            {
                throw new ArgumentNullException("mergedParseResult");
            }

            // atLeastOneelementIsNotFiltered tracks whether any non-Error entry survives the
            // product check. filteredElements tracks whether any dropped entry had an imported
            // value.
            var atLeastOneelementIsNotFiltered = false;
            var filteredElements = false;

            foreach (var entry in mergedParseResult.ReadValues)
            {
                // Error entries keep their type and count toward neither flag. If every entry is
                // Error, the "nothing to import" warning is raised.
                if (entry.Value.EqualityType == EqualityType.Error)
                {
                    continue;
                }

                // When the product is SafeOperation, this condition is false for every entry, so
                // no entry is filtered and each non-Error entry sets
                // atLeastOneelementIsNotFiltered.
                if (this.InstalledSafetyProduct != SafetyProductEnum.SafeOperation
                    && !SafetyProduct.IsParameterAvailable(
                        this.InstalledSafetyProduct,
                        this.xmlImportParameterSet.SafetyProductParameterIds,
                        entry.Key))
                {
                    // Filtered replaces any type set by the merge, including Differs and
                    // Untouched, for ids the installed product does not support.
                    entry.Value.EqualityType = EqualityType.Filtered;
                    // The warning is raised only when the import file supplied a value. An id that
                    // is filtered and appears only in the current document is dropped silently.
                    if (entry.Value.Imported != null)
                    {
                        filteredElements = true;
                    }
                }
                else
                {
                    atLeastOneelementIsNotFiltered = true;
                }
            }

            if (filteredElements)
            {
                mergedParseResult.Warnings.Add(new ParseResult.MessageEntry("ImportWarningInvalidValuesforOption", null));
            }

            // For an empty ReadValues the loop never runs, the flag stays false, and this warning
            // is added, for example after a missing import file.
            if (!atLeastOneelementIsNotFiltered)
            {
                mergedParseResult.Warnings.Add(new ParseResult.MessageEntry("ImportErrorNothingToImport", null));
            }
        }

        /// <summary>
        /// Get an one based index from the xml file
        /// </summary>
        /// <param name="mergedParseResult">merged parse result to add an error if the index is missing</param>
        /// <param name="element">The element, which contains the Index</param>
        /// <param name="attributeName">Name of the attribute</param>
        /// <returns>an on based uint value</returns>
        internal uint? GetOneBasedIndex(ParseResult mergedParseResult, XElement element, string attributeName)
        {
            // A null element yields null without an error; only an element without the attribute
            // is reported here.
            if (element == null)
            {
                return null;
            }

            var indexAttribute = element.Attribute(attributeName);
            // The attribute error is added here, and callers add their own "not existing" error
            // when they see null, so a missing Number attribute produces two errors.
            if (indexAttribute == null)
            {
                mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ErrorXMLAttributeMissing", attributeName, element));
                return null;
            }

            // Examples: "3" gives 3, while "0", "-2", "x" and "3000000000" (above int.MaxValue)
            // give null with no message from this method. The value is parsed as int, so the
            // largest index accepted is int.MaxValue.
            if (!int.TryParse(indexAttribute.Value, out var oneBasedIndex) || oneBasedIndex <= 0)
            {
                return null;
            }

            // The cast cannot change the value because oneBasedIndex is at least 1 here.
            var index = (uint)oneBasedIndex;
            return index;
        }

        /// <summary>
        /// Determines the Equality Type between current value an imported value
        /// </summary>
        /// <param name="parseEntryType">Type of the parse entry</param>
        /// <param name="addedValue">Added value by import</param>
        /// <param name="defaultEqualityType">default Equality type to set</param>
        internal void MergeAndSetEqualityType(ParseResult.ParseEntryType parseEntryType, ParseResult.ParseEntry addedValue, EqualityType defaultEqualityType)
        {
            // The type is reset on every call. For an id found in both sources, the later
            // current-value pass replaces whatever the import pass set with its own forced type,
            // except a forced Error from the import pass, which is kept.
            if (!(parseEntryType == ParseResult.ParseEntryType.CurrentValue
                  && addedValue.Imported != null
                  && addedValue.EqualityType == EqualityType.Error))
            {
                // Example: an import-pass index check forced Error, and the current pass forces
                // Equals; the guard keeps Error. An id found only in the current document takes
                // the forced type before the checks below replace it.
                addedValue.EqualityType = defaultEqualityType;
            }
            // An Error entry's Result is the current value. In the import pass Current has not
            // been parsed yet, so Result is set again when the current pass reaches the same id.
            if (addedValue.EqualityType == EqualityType.Error)
            {
                addedValue.Result = addedValue.Current;
                return;
            }

            // Current-pass branch: it settles the final state for ids that appear in the current
            // document.
            if (parseEntryType == ParseResult.ParseEntryType.CurrentValue)
            {
                // set value equal to current value if there isn't any imported value to compare
                if (addedValue.Imported == null)
                {
                    // Ids that appear only in the current document become Untouched and keep their
                    // current value as Result.
                    addedValue.Result = addedValue.Current;
                    addedValue.EqualityType = EqualityType.Untouched;
                    return;
                }

                // check if value is equal as imported value
                if (addedValue.Current.Value != addedValue.Imported.Value)
                {
                    // set value to imported value
                    addedValue.Result = addedValue.Imported;
                    // Example: current "100" and imported "150" give Result = imported and
                    // Differs. With equal strings, no branch applies, so the forced type (usually
                    // Equals) stays and Result keeps the value set in the import pass.
                    addedValue.EqualityType = EqualityType.Differs;
                    return;
                }
            }

            // In the import pass Current has not been parsed yet, so this branch makes an imported
            // entry Differs with Result = Imported. For ids missing from the current document,
            // that is the final state.
            if (parseEntryType == ParseResult.ParseEntryType.ImportedValue
                 && (addedValue.Current == null || addedValue.Current.Value != addedValue.Imported.Value))
            {
                addedValue.Result = addedValue.Imported;
                addedValue.EqualityType = EqualityType.Differs;
            }
        }

        /// <summary>
        /// Parse an axis range from an existing workspace of an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="workspaceElement">The element containing the range</param>
        /// <param name="workspaceNumber">the number of the workspace</param>
        /// <param name="parentEqualityType">The equality type of the parent object</param>
        internal void ParseAxesRange(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement workspaceElement,
            uint workspaceNumber,
            EqualityType parentEqualityType)
        {
            // A workspace without AxisRange adds nothing and raises no error.
            var axisRangeElement = workspaceElement.Element("AxisRange");
            // Counts only the axis elements with a valid index in this workspace. Elements skipped
            // for a bad Number do not advance it.
            uint axisCounter = 0u;
            if (axisRangeElement != null)
            {
                // Each axis starts again from the workspace's type, so an Error on one axis does
                // not spread to its siblings.
                foreach (var axisElement in axisRangeElement.Elements("Axis"))
                {
                    // check bounds and index
                    var equalityType = parentEqualityType;
                    // A fresh list per axis. The workspace's own messages are not passed to this
                    // method, only its equality type.
                    var entryMessages = new List<ParseResult.MessageEntry>();

                    // With no usable index, the axis is skipped entirely, because its parameter
                    // ids cannot be built without a number.
                    var axisIndex = this.GetOneBasedIndex(mergedParseResult, axisElement, "Number");
                    if (!axisIndex.HasValue)
                    {
                        mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportOfNotExistingWorkspaceAxisNumber", workspaceNumber));
                        continue;
                    }

                    // An over-limit axis is still parsed, but as Error, so its values are kept out
                    // of the result value by MergeAndSetEqualityType.
                    if (axisIndex > this.xmlImportParameterSet.GeneralParameter.WorkspaceAxisCountMax)
                    {
                        entryMessages.Add(new ParseResult.MessageEntry(
                                    "ImportOfWrongWorkspaceAxisNumber",
                                    workspaceNumber,
                                    axisIndex,
                                    this.xmlImportParameterSet.GeneralParameter.WorkspaceAxisCountMax));
                        equalityType = EqualityType.Error;
                    }

                    // The counter advances before the count check, so with a maximum of 6 the
                    // seventh valid Axis element gets 7 and is flagged, while the first six are
                    // not flagged by this check.
                    axisCounter++;

                    // Checked in both passes, so an axis number that is not physical is flagged
                    // whether it comes from the import file or from the current configuration.
                    if (!this.PhysicalAxesNumbers.Contains(axisIndex.Value))
                    {
                        entryMessages.Add(new ParseResult.MessageEntry("ImportOfNotExistingAxisNumber", workspaceNumber, axisIndex));
                        equalityType = EqualityType.Error;
                    }

                    // This limits how many axis elements a workspace lists, regardless of their
                    // numbers. Duplicates of one number each count.
                    if (axisCounter > this.xmlImportParameterSet.GeneralParameter.WorkspaceAxisCountMax)
                    {
                        entryMessages.Add(new ParseResult.MessageEntry(
                                    "ImportOfWrongWorkspaceAxesCount",
                                    workspaceNumber,
                                    axisCounter,
                                    this.xmlImportParameterSet.GeneralParameter.WorkspaceAxisCountMax));
                        equalityType = EqualityType.Error;
                    }

                    // set element axis range element axis number with index
                    var axisElementEnabled = axisElement.Element("AxisEnabled");
                    if (axisElementEnabled != null)
                    {
                        // The id combines the workspace and axis numbers, so the same axis in
                        // another workspace becomes a separate entry.
                        var idAxisEnabled = this.xmlImportParameterSet.AxisRangeParameter.GetAxisEnabledId(workspaceNumber, axisIndex.Value);
                        var idAxisEnabledLabel = this.xmlImportParameterSet.AxisRangeParameter.GetAxisEnabledLabel();
                        var idLabel = new ParseResult.ValueLabelPair(idAxisEnabled, idAxisEnabledLabel);
                        // The value label comes from the enum label for the raw text. The bound
                        // entries below get an empty value label, since they are plain numbers.
                        var entry = new ParseResult.ValueLabelPair(axisElementEnabled.Value, this.xmlImportParameterSet.AxisRangeParameter.GetAxisIsEnabledEnumLabel(axisElementEnabled.Value));

                        // The same entryMessages list is passed to all three calls for this axis,
                        // so each of its entries carries every message found for the axis.
                        this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
                    }

                    var axisElementLowerBound = axisElement.Element("AxisLowerBound");
                    if (axisElementLowerBound != null)
                    {
                        var axisLowerBoundId = this.xmlImportParameterSet.AxisRangeParameter.GetAxisLowerBoundId(workspaceNumber, axisIndex.Value);
                        var axisLowerBoundLabel = this.xmlImportParameterSet.AxisRangeParameter.GetAxisLowerBoundLabel();
                        var idLabel = new ParseResult.ValueLabelPair(axisLowerBoundId, axisLowerBoundLabel);
                        // Lower and upper bounds are stored as the raw element text; no numeric
                        // parsing or range check happens here.
                        var entry = new ParseResult.ValueLabelPair(axisElementLowerBound.Value, string.Empty);

                        this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
                    }

                    var axisElementUpperBound = axisElement.Element("AxisUpperBound");
                    if (axisElementUpperBound != null)
                    {
                        var axisUpperBoundId = this.xmlImportParameterSet.AxisRangeParameter.GetAxisUpperBoundId(workspaceNumber, axisIndex.Value);
                        var axisUpperBoundLabel = this.xmlImportParameterSet.AxisRangeParameter.GetAxisUpperBoundLabel();
                        var idLabel = new ParseResult.ValueLabelPair(axisUpperBoundId, axisUpperBoundLabel);
                        var entry = new ParseResult.ValueLabelPair(axisElementUpperBound.Value, string.Empty);

                        this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
                    }
                }
            }
        }

        /// <summary>
        /// Parse a Cartesian range from an existing workspace of an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="workspaceElement">The element containing the range</param>
        /// <param name="workspaceNumber">the number of the workspace</param>
        /// <param name="equalityType">The equality type of the entries</param>
        /// <param name="entryMessages">List of error messages which should be added to the primary Entry</param>
        internal void ParseCartesianRange(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement workspaceElement,
            uint workspaceNumber,
            EqualityType equalityType,
            List<ParseResult.MessageEntry> entryMessages)
        {
            // Without a CartesianRange element, nothing is added for this workspace.
            var cartesianRange = workspaceElement.Element("CartesianRange");
            if (cartesianRange == null)
            {
                return;
            }

            // Both pairs are reassigned for each coordinate that exists, so missing coordinate
            // elements simply leave no entry.
            ParseResult.ValueLabelPair idLabel;
            ParseResult.ValueLabelPair entry;
            var cartesianRangeX = cartesianRange.Element("X");
            if (cartesianRangeX != null)
            {
                // All Cartesian ids are given an empty label, so AddEntryAndMerge takes the label
                // from IdDictionary when the id is known there.
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginXId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeX.Value, string.Empty);
                // The caller passes its own copy of the workspace messages, and this one list is
                // shared by every coordinate entry of the range.
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeY = cartesianRange.Element("Y");
            if (cartesianRangeY != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginYId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeY.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeZ = cartesianRange.Element("Z");
            if (cartesianRangeZ != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginZId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeZ.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            // A, B and C feed the origin ids alongside X, Y and Z; the numbered X1 to Z2 elements
            // below feed the min and max range ids.
            var cartesianRotA = cartesianRange.Element("A");
            if (cartesianRotA != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginAId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRotA.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRotB = cartesianRange.Element("B");
            if (cartesianRotB != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginBId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRotB.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRotC = cartesianRange.Element("C");
            if (cartesianRotC != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetOriginCId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRotC.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            // The "1" suffix maps to the minimum id and the "2" suffix to the maximum id of each
            // axis, for example X1 to GetRangeXMinId and X2 to GetRangeXMaxId.
            var cartesianRangeMinX = cartesianRange.Element("X1");
            if (cartesianRangeMinX != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeXMinId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMinX.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeMaxX = cartesianRange.Element("X2");
            if (cartesianRangeMaxX != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeXMaxId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMaxX.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeMinY = cartesianRange.Element("Y1");
            if (cartesianRangeMinY != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeYMinId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMinY.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeMaxY = cartesianRange.Element("Y2");
            if (cartesianRangeMaxY != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeYMaxId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMaxY.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeMinZ = cartesianRange.Element("Z1");
            if (cartesianRangeMinZ != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeZMinId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMinZ.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var cartesianRangeMaxZ = cartesianRange.Element("Z2");
            if (cartesianRangeMaxZ != null)
            {
                idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeZMaxId(workspaceNumber), string.Empty);
                entry = new ParseResult.ValueLabelPair(cartesianRangeMaxZ.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }
        }

        /// <summary>
        /// Parse a cell space from an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="cellSpace">The element containing the cell space</param>
        internal void ParseCellSpace(ParseResult mergedParseResult, ParseResult.ParseEntryType parseEntryType, XElement cellSpace)
        {
            // Only the first CellSpace in the document is passed in, and a document without one
            // adds nothing.
            if (cellSpace == null)
            {
                return;
            }

            {
                // Zmin and Zmax have no index to check, so they use the Equals overload with no
                // messages.
                var cellSpaceZMin = cellSpace.Element("Zmin");
                if (cellSpaceZMin != null)
                {
                    var idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.CellSpaceParameter.ZMinId, string.Empty);
                    var entry = new ParseResult.ValueLabelPair(cellSpaceZMin.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType);
                }

                var cellSpaceZMax = cellSpace.Element("Zmax");
                if (cellSpaceZMax != null)
                {
                    var idLabel = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.CellSpaceParameter.ZMaxId, string.Empty);
                    var entry = new ParseResult.ValueLabelPair(cellSpaceZMax.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType);
                }
            }

            {
                // Each Polygon element is one node, numbered through its Number attribute, and
                // each node contributes X, Y and active entries.
                var cellSpacePolygons = cellSpace.Elements("Polygon");
                foreach (var cellSpacePolygon in cellSpacePolygons)
                {
                    // check bounds and index
                    var polygonIndex = this.GetOneBasedIndex(mergedParseResult, cellSpacePolygon, "Number");
                    // A polygon node with a missing or non-positive number is dropped with an
                    // error, because its ids depend on the number.
                    if (!polygonIndex.HasValue)
                    {
                        mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportOfNotExistingCellPointNumber"));
                        continue;
                    }

                    // Each node starts from Equals with its own message list, so one bad node does
                    // not mark the others.
                    var equalityType = EqualityType.Equals;
                    var entryMessages = new List<ParseResult.MessageEntry>();
                    // A node above the limit is still parsed, but as Error, so its values stay out
                    // of Result.
                    if (polygonIndex > this.xmlImportParameterSet.CellSpaceParameter.SpaceDataCellSpacePolygonNodesCountMax)
                    {
                        entryMessages.Add(new ParseResult.MessageEntry("ImportOfWrongCellPointNumber", polygonIndex));
                        equalityType = EqualityType.Error;
                    }

                    uint polygonIndexValueUint32 = polygonIndex.Value;
                    // ToList hands ParsePolygon its own copy of the messages.
                    this.ParsePolygon(mergedParseResult, parseEntryType, cellSpacePolygon, polygonIndexValueUint32, equalityType, entryMessages.ToList());
                }
            }
        }

        /// <summary>
        /// Parse a whole document to an entry type
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="document">The document to parse</param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        internal void ParseDocumentToEntryType(ParseResult mergedParseResult, XDocument document, ParseResult.ParseEntryType parseEntryType)
        {
            // Any exception from the steps below ends parsing of this document. Entries added
            // before the exception remain in the result, and the error is recorded instead of
            // being thrown.
            try
            {
                // Descendants searches at any depth, so the CellSpace element does not need to sit
                // directly under the root; only the first match is used.
                var cellSpace = document.Descendants("CellSpace").FirstOrDefault();
                this.ParseCellSpace(mergedParseResult, parseEntryType, cellSpace);

                // Tools
                // first loop iterates over to get all imported tool definitions
                var tools = document.Descendants("Tool");
                // Every Tool element found anywhere in the document is parsed, and each is keyed
                // only by its Number attribute.
                foreach (var toolElement in tools)
                {
                    // check bounds and index
                    var toolIndex = this.GetOneBasedIndex(mergedParseResult, toolElement, "Number");
                    if (!toolIndex.HasValue)
                    {
                        mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportOfNotExistingToolNumber"));
                        continue;
                    }

                    // Type and messages are reset for each tool, so only that tool's entries are
                    // marked when its number is out of range.
                    var equalityType = EqualityType.Equals;
                    var entryMessages = new List<ParseResult.MessageEntry>();
                    // Example: with ToolsCount 4, Number="5" makes the tool's entries Error with
                    // ImportOfWrongToolNumber attached; Number="0" is already rejected above as
                    // not existing.
                    if (toolIndex > this.xmlImportParameterSet.ToolParameter.ToolsCount)
                    {
                        entryMessages.Add(new ParseResult.MessageEntry("ImportOfWrongToolNumber", toolIndex));
                        equalityType = EqualityType.Error;
                    }

                    uint toolIndexValueUint32 = toolIndex.Value;
                    // ParseTool receives a copy of the messages, and ParseSphere extends its own
                    // copies of it.
                    this.ParseTool(mergedParseResult, parseEntryType, toolElement, toolIndexValueUint32, equalityType, entryMessages.ToList());
                }

                // Workspaces
                // first loop iterates over to get all imported workspaces
                var workspaces = document.Descendants("WorkspaceMonitoring");
                foreach (var workspaceElement in workspaces)
                {
                    // check bounds and index
                    var workspaceIndex = this.GetOneBasedIndex(mergedParseResult, workspaceElement, "Number");
                    if (!workspaceIndex.HasValue)
                    {
                        mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportOfNotExistingWorkspaceNumber"));
                        continue;
                    }

                    var equalityType = EqualityType.Equals;
                    var entryMessages = new List<ParseResult.MessageEntry>();
                    // Workspace numbers above the maximum are still parsed, but as Error, together
                    // with their axis and Cartesian ranges.
                    if (workspaceIndex > this.xmlImportParameterSet.RangeMonitoringParameter.WorkspaceMonitoringSpacesCountMax)
                    {
                        entryMessages.Add(new ParseResult.MessageEntry("ImportOfWrongWorkspaceNumber", workspaceIndex));
                        equalityType = EqualityType.Error;
                    }

                    uint workspaceIndexValueUint32 = workspaceIndex.Value;
                    // ParseWorkspace may switch its own local type to Error for a disallowed range
                    // type. That change is not returned, so the two range calls below use the type
                    // decided here.
                    this.ParseWorkspace(mergedParseResult, parseEntryType, workspaceElement, workspaceIndexValueUint32, equalityType, entryMessages.ToList());
                    // The axis range receives only the equality type, not entryMessages; its
                    // per-axis checks build their own messages.
                    this.ParseAxesRange(mergedParseResult, parseEntryType, workspaceElement, workspaceIndexValueUint32, equalityType);
                    // A second ToList gives the Cartesian range a list independent of the one
                    // given to ParseWorkspace.
                    this.ParseCartesianRange(mergedParseResult, parseEntryType, workspaceElement, workspaceIndexValueUint32, equalityType, entryMessages.ToList());
                }

                // Only the first GlobalParameters element is parsed; any further ones are ignored.
                var globalParameters = document.Descendants("GlobalParameters").FirstOrDefault();
                if (globalParameters != null)
                {
                    this.ParseGlobalParameters(mergedParseResult, parseEntryType, globalParameters);
                }
            }
            catch (Exception e)
            {
                // The exception text goes into the result for display, and the full exception goes
                // to the debug log.
                mergedParseResult.Errors.Add(new ParseResult.MessageEntry("Error_UnknownError", e.Message));
                DebugLogger.WriteError(e);
            }
        }

        /// <summary>
        /// Maps the optional elements of the GlobalParameters block (mastering input, Cartesian and
        /// axis reduced velocities) to their fixed parameter ids. These ids have no index, so each
        /// entry is added with the Equals overload, and absent elements add nothing.
        /// </summary>
        internal void ParseGlobalParameters(ParseResult mergedParseResult, ParseResult.ParseEntryType parseEntryType, System.Xml.Linq.XElement globalParameters)
        {
            {
                var masteringInputElement = globalParameters.Element("MasteringTestInput");
                if (masteringInputElement != null)
                {
                    var masteringInputId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.SopGlobalParameter.MasteringInputId, string.Empty);
                    // The mastering input is an enumeration, so its raw text gets a display label
                    // from the parameter set. The velocity values below are stored with an empty
                    // value label.
                    var masteringInput = new ParseResult.ValueLabelPair(masteringInputElement.Value, this.xmlImportParameterSet.SopGlobalParameter.GetMasteringInputEnumLabel(masteringInputElement.Value));
                    this.AddEntryAndMerge(mergedParseResult, masteringInputId, masteringInput, parseEntryType);
                }
            }

            {
                // The element names here differ from the parameter property names. For example,
                // GlobalCartVel feeds VelocityId and InpRedVelCartVel feeds VelocityTcpId.
                var reducedVelocityCartesianElement = globalParameters.Element("GlobalCartVel");
                if (reducedVelocityCartesianElement != null)
                {
                    var reducedVelocityCartesianId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ReducedVelocityCartesianParameter.VelocityId, string.Empty);
                    var reducedVelocityCartesianValue = new ParseResult.ValueLabelPair(reducedVelocityCartesianElement.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, reducedVelocityCartesianId, reducedVelocityCartesianValue, parseEntryType);
                }
            }

            {
                var reducedVelocityCartesianTcpElement = globalParameters.Element("InpRedVelCartVel");
                if (reducedVelocityCartesianTcpElement != null)
                {
                    var reducedVelocityCartesianTcpId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ReducedVelocityCartesianParameter.VelocityTcpId, string.Empty);
                    var reducedVelocityCartesianTcpValue = new ParseResult.ValueLabelPair(reducedVelocityCartesianTcpElement.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, reducedVelocityCartesianTcpId, reducedVelocityCartesianTcpValue, parseEntryType);
                }
            }

            {
                var reducedVelocityCartesianTcpT1Element = globalParameters.Element("T1CartVel");
                if (reducedVelocityCartesianTcpT1Element != null)
                {
                    var reducedVelocityCartesianTcpT1Id = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ReducedVelocityCartesianParameter.VelocityTcpT1Id, string.Empty);
                    var reducedVelocityCartesianTcpT1Value = new ParseResult.ValueLabelPair(reducedVelocityCartesianTcpT1Element.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, reducedVelocityCartesianTcpT1Id, reducedVelocityCartesianTcpT1Value, parseEntryType);
                }
            }

            {
                // The rotational and linear axis velocities come from separate elements and map to
                // separate ids of the same parameter group.
                var reducedVelocityParameterElement = globalParameters.Element("GlobalAxisVel_rot");
                if (reducedVelocityParameterElement != null)
                {
                    var reducedVelocityParameterId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ReducedVelocityParameter.AxisVelocityRotationalId, string.Empty);
                    var reducedVelocityParameterValue = new ParseResult.ValueLabelPair(reducedVelocityParameterElement.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, reducedVelocityParameterId, reducedVelocityParameterValue, parseEntryType);
                }
            }

            {
                var reducedVelocityParameterElement = globalParameters.Element("GlobalAxisVel_lin");
                if (reducedVelocityParameterElement != null)
                {
                    var reducedVelocityParameterId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ReducedVelocityParameter.AxisVelocityLinearId, string.Empty);
                    var reducedVelocityParameterValue = new ParseResult.ValueLabelPair(reducedVelocityParameterElement.Value, string.Empty);
                    this.AddEntryAndMerge(mergedParseResult, reducedVelocityParameterId, reducedVelocityParameterValue, parseEntryType);
                }
            }
        }

        /// <summary>
        /// Parse a polygon of the cell space from an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="polygon">The element containing the polygon</param>
        /// <param name="polygonNumber">The number of the polygon</param>
        /// <param name="equalityType">The equality type of the entries</param>
        /// <param name="entryMessages">List of error messages which should be added to the primary Entry</param>
        internal void ParsePolygon(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement polygon,
            uint polygonNumber,
            EqualityType equalityType,
            List<ParseResult.MessageEntry> entryMessages)
        {
              // A polygon node's ids depend only on its number, so X, Y and the active flag of
              // node n always land on the same three ids.
              var polygonX = polygon.Element("X");
            if (polygonX != null)
            {
                var polygonXId = new ParseResult.ValueLabelPair(
                    this.xmlImportParameterSet.CellSpaceParameter.GetPolyNodeXId(polygonNumber),
                    string.Empty);
                var polygonXValue = new ParseResult.ValueLabelPair(polygonX.Value, string.Empty);
                // The caller's messages list is passed to all three entries of the node.
                this.AddEntryAndMerge(mergedParseResult, polygonXId, polygonXValue, parseEntryType, equalityType, entryMessages);
            }

            var polygonY = polygon.Element("Y");
            if (polygonY != null)
            {
                var polygonYId = new ParseResult.ValueLabelPair(
                    this.xmlImportParameterSet.CellSpaceParameter.GetPolyNodeYId(polygonNumber),
                    string.Empty);
                var polygonYValue = new ParseResult.ValueLabelPair(polygonY.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, polygonYId, polygonYValue, parseEntryType, equalityType, entryMessages);
            }

            var polygonActive = polygon.Element("IsPolygonNodeActive");
            if (polygonActive != null)
            {
                var polygonActiveId = new ParseResult.ValueLabelPair(
                    this.xmlImportParameterSet.CellSpaceParameter.GetPolyNodeEnabledId(polygonNumber),
                    string.Empty);
                // Only the active flag gets an enum label; X and Y are stored as raw text.
                var polygonActiveValue = new ParseResult.ValueLabelPair(polygonActive.Value, this.xmlImportParameterSet.CellSpaceParameter.GetPolyNodeEnabledEnumLabel(polygonActive.Value));
                this.AddEntryAndMerge(mergedParseResult, polygonActiveId, polygonActiveValue, parseEntryType, equalityType, entryMessages);
            }
        }

        /// <summary>
        /// Parse a sphere from an existing tool of a xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="sphere">The element containing the sphere</param>
        /// <param name="toolNumber">The number of the corresponding tool</param>
        /// <param name="equalityType">The equality type of the entries</param>
        /// <param name="existingSphereNumbers">List of existing sphere numbers of the tool</param>
        /// <param name="entryMessages">List of error messages which should be added to the primary Entry</param>
        internal void ParseSphere(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement sphere,
            uint toolNumber,
            EqualityType equalityType,
            List<uint> existingSphereNumbers,
            List<ParseResult.MessageEntry> entryMessages)
        {
            // check bounds and index
            var sphereIndex = this.GetOneBasedIndex(mergedParseResult, sphere, "Number");
            // A sphere without a usable Number is skipped with a tool-specific error, since none
            // of its ids can be built.
            if (!sphereIndex.HasValue)
            {
                mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ImportOfNotExistingToolSphereNumber", toolNumber));
                return;
            }

            uint sphereIndexValueUint32 = sphereIndex.Value;
            // Example: with a limit of 8, Number="9" adds ImportOfWrongToolSphereNumber and makes
            // every entry of this sphere Error. The sphere is still parsed, but its values stay
            // out of Result.
            if (sphereIndex > this.xmlImportParameterSet.ToolSphereParameter.SpheresPerTool)
            {
                entryMessages.Add(new ParseResult.MessageEntry("ImportOfWrongToolSphereNumber", toolNumber, sphereIndexValueUint32));
                equalityType = EqualityType.Error;
            }

            // existingSphereNumbers is shared by the spheres of one tool within one pass. The
            // first sphere with a number registers it, and later ones with the same number are
            // marked Error.
            if (!existingSphereNumbers.Contains(sphereIndexValueUint32))
            {
                existingSphereNumbers.Add(sphereIndexValueUint32);
            }
            else
            {
                // The message goes into this sphere's own copy of the list, so it is attached only
                // to the duplicate's entries.
                entryMessages.Add(new ParseResult.MessageEntry("MultipleSpheresAtTool", toolNumber, sphereIndexValueUint32));
                equalityType = EqualityType.Error;
            }

            // Each of the sphere's entries (enabled flag, centre X, Y, Z and radius) is optional
            // and independent of the others.
            var isEnabled = sphere.Element("SphereEnabled");
            if (isEnabled != null)
            {
                var toolSphereEnabledId = this.xmlImportParameterSet.ToolSphereParameter.GetEnabledId(toolNumber, sphereIndexValueUint32);
                var toolSphereEnabledLabel = this.xmlImportParameterSet.ToolSphereParameter.GetEnabledLabel();
                var idLabel = new ParseResult.ValueLabelPair(toolSphereEnabledId, toolSphereEnabledLabel);
                var entry = new ParseResult.ValueLabelPair(isEnabled.Value, this.xmlImportParameterSet.ToolSphereParameter.GetEnabledEnumLabel(isEnabled.Value));

                // equalityType is a local copy of the caller's value, so an Error set above
                // affects only this sphere's entries.
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var xCenterSphere = sphere.Element("X");
            if (xCenterSphere != null)
            {
                var toolSphereCenterXId = this.xmlImportParameterSet.ToolSphereParameter.GetCenterXId(toolNumber, sphereIndexValueUint32);
                var toolSphereCenterXLabel = this.xmlImportParameterSet.ToolSphereParameter.GetCenterXLabel();
                var idLabel = new ParseResult.ValueLabelPair(toolSphereCenterXId, toolSphereCenterXLabel);
                // Centre coordinates and radius are stored as raw text with an empty value label;
                // only their id labels come from the parameter set.
                var entry = new ParseResult.ValueLabelPair(xCenterSphere.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var yCenterSphere = sphere.Element("Y");
            if (yCenterSphere != null)
            {
                var toolSphereCenterYId = this.xmlImportParameterSet.ToolSphereParameter.GetCenterYId(toolNumber, sphereIndexValueUint32);
                var toolSphereCenterYLabel = this.xmlImportParameterSet.ToolSphereParameter.GetCenterYLabel();
                var idLabel = new ParseResult.ValueLabelPair(toolSphereCenterYId, toolSphereCenterYLabel);
                var entry = new ParseResult.ValueLabelPair(yCenterSphere.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var zCenterSphere = sphere.Element("Z");
            if (zCenterSphere != null)
            {
                var toolSphereCenterZId = this.xmlImportParameterSet.ToolSphereParameter.GetCenterZId(toolNumber, sphereIndexValueUint32);
                var toolSphereCenterZLabel = this.xmlImportParameterSet.ToolSphereParameter.GetCenterZLabel();
                var idLabel = new ParseResult.ValueLabelPair(toolSphereCenterZId, toolSphereCenterZLabel);
                var entry = new ParseResult.ValueLabelPair(zCenterSphere.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }

            var radiusSphere = sphere.Element("Radius");
            if (radiusSphere != null)
            {
                var toolSphereRadiusId = this.xmlImportParameterSet.ToolSphereParameter.GetRadiusId(toolNumber, sphereIndexValueUint32);
                var toolSphereRadiusLabel = this.xmlImportParameterSet.ToolSphereParameter.GetRadiusLabel();
                var idLabel = new ParseResult.ValueLabelPair(toolSphereRadiusId, toolSphereRadiusLabel);
                var entry = new ParseResult.ValueLabelPair(radiusSphere.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, idLabel, entry, parseEntryType, equalityType, entryMessages);
            }
        }

        /// <summary>
        /// Parse a tool definition from an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines from which source current or import the entry is to set</param>
        /// <param name="toolElement">The element containing the tool</param>
        /// <param name="toolNumber">the number of the tool</param>
        /// <param name="equalityType">The equality type of the entries</param>
        /// <param name="entryMessages">List of error messages which should be added to the primary Entry (import tool)</param>
        internal void ParseTool(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement toolElement,
            uint toolNumber,
            EqualityType equalityType,
            List<ParseResult.MessageEntry> entryMessages)
        {
            // The tool name is read from an attribute, while the other tool values are child
            // elements.
            var toolName = toolElement.Attribute("Name");
            if (toolName != null)
            {
                // Name and activation ids get their labels directly from ToolParameter; the TCP
                // ids below get an empty label and depend on IdDictionary.
                var toolNameId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ToolParameter.GetNameId(toolNumber), this.xmlImportParameterSet.ToolParameter.NameLabel);
                var toolNameElement = new ParseResult.ValueLabelPair(toolName.Value, string.Empty);

                this.AddEntryAndMerge(mergedParseResult, toolNameId, toolNameElement, parseEntryType, equalityType, entryMessages);
            }

            var toolActive = toolElement.Element("ToolEnabled");
            if (toolActive != null)
            {
                var toolActiveId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ToolParameter.GetActivationId(toolNumber), this.xmlImportParameterSet.ToolParameter.ActivationLabel);
                // The activation value is shown through its enum label, just like the sphere and
                // workspace enable flags.
                var toolActiveValue = new ParseResult.ValueLabelPair(toolActive.Value, this.xmlImportParameterSet.ToolParameter.GetActivationEnumLabel(toolActive.Value));

                this.AddEntryAndMerge(mergedParseResult, toolActiveId, toolActiveValue, parseEntryType, equalityType, entryMessages);
            }

            // TCPVector_X, _Y and _Z map to the tool's TCP vector components; each is optional.
            var tcpNodeX = toolElement.Element("TCPVector_X");
            if (tcpNodeX != null)
            {
                var tcpNodeXId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ToolParameter.GetTcpXId(toolNumber), string.Empty);
                var tcpNodeXValue = new ParseResult.ValueLabelPair(tcpNodeX.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, tcpNodeXId, tcpNodeXValue, parseEntryType, equalityType, entryMessages);
            }

            var tcpNodeY = toolElement.Element("TCPVector_Y");
            if (tcpNodeY != null)
            {
                var tcpNodeYId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ToolParameter.GetTcpYId(toolNumber), string.Empty);
                var tcpNodeYValue = new ParseResult.ValueLabelPair(tcpNodeY.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, tcpNodeYId, tcpNodeYValue, parseEntryType, equalityType, entryMessages);
            }

            var tcpNodeZ = toolElement.Element("TCPVector_Z");
            if (tcpNodeZ != null)
            {
                var tcpNodeZId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.ToolParameter.GetTcpZId(toolNumber), string.Empty);
                var tcpNodeZValue = new ParseResult.ValueLabelPair(tcpNodeZ.Value, string.Empty);
                this.AddEntryAndMerge(mergedParseResult, tcpNodeZId, tcpNodeZValue, parseEntryType, equalityType, entryMessages);
            }

            {
                var spheres = toolElement.Elements("Sphere");
                // Created for each tool and pass, so duplicate sphere numbers are detected only
                // within one tool of one document.
                var existingSphereNumbers = new List<uint>();
                foreach (var sphere in spheres)
                {
                    // Each sphere starts from its own copy of the tool's messages, so a message
                    // one sphere adds is not seen by its siblings or by the tool's entries.
                    var spheresEntryMessages = entryMessages.ToList();

                    // The second ToList hands ParseSphere yet another copy, and ParseSphere
                    // appends its findings to that copy.
                    this.ParseSphere(
                        mergedParseResult,
                        parseEntryType,
                        sphere,
                        toolNumber,
                        equalityType,
                        existingSphereNumbers,
                        spheresEntryMessages.ToList());
                }
            }
        }

        /// <summary>
        /// Parse a workspace of an xml
        /// </summary>
        /// <param name="mergedParseResult">The merged <see cref="ParseResult"/></param>
        /// <param name="parseEntryType">Defines how the value is to be parsed - as current value element or as import value</param>
        /// <param name="workspaceElement">The element containing the workspace</param>
        /// <param name="workspaceNumber">The number of the workspace</param>
        /// <param name="parentEqualityType">The equality type of the parent object</param>
        /// <param name="entryMessages">List of error messages which should be added to the primary Entry</param>
        internal void ParseWorkspace(
            ParseResult mergedParseResult,
            ParseResult.ParseEntryType parseEntryType,
            XElement workspaceElement,
            uint workspaceNumber,
            EqualityType parentEqualityType,
            List<ParseResult.MessageEntry> entryMessages)
        {
            // A local copy, so a disallowed range type below can switch the rest of this workspace
            // to Error without affecting the caller.
            var equalityType = parentEqualityType;

            // CheckBounds for WorkspaceElement already proven
            // Import Element
            var workspaceName = workspaceElement.Attribute("Name");
            // The name comes from the Name attribute, and the id carries
            // RangeMonitoringParameter.NameLabel as its label.
            if (workspaceName != null)
            {
                var workspaceNameId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetNameId(workspaceNumber), this.xmlImportParameterSet.RangeMonitoringParameter.NameLabel);
                var workspaceNameElement = new ParseResult.ValueLabelPair(workspaceName.Value, string.Empty);

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceNameId, workspaceNameElement, parseEntryType, equalityType, entryMessages);
            }

            // Activation, RobotStops and the other flag elements keep their raw text as value and
            // add an enum label for display.
            var workspaceActive = workspaceElement.Element("Activation");
            if (workspaceActive != null)
            {
                var workspaceActiveId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetActivationId(workspaceNumber), string.Empty);
                var workspaceActiveValue = new ParseResult.ValueLabelPair(workspaceActive.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetActivationEnumLabel(workspaceActive.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceActiveId, workspaceActiveValue, parseEntryType, equalityType, entryMessages);
            }

            var workspaceRobotStops = workspaceElement.Element("RobotStops");
            if (workspaceRobotStops != null)
            {
                var workspaceRobotStopsId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRobotStopsId(workspaceNumber), string.Empty);
                var workspaceRobotStopsValue = new ParseResult.ValueLabelPair(workspaceRobotStops.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetRobotStopsEnumLabel(workspaceRobotStops.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceRobotStopsId, workspaceRobotStopsValue, parseEntryType, equalityType, entryMessages);
            }

            // This workspace's entries are parsed in a fixed order. The name, activation and robot
            // stop entries are added before this check and keep the incoming type, while entries
            // from here on use the possibly changed one.
            var workspaceRangeType = workspaceElement.Element("RangeType");
            if (workspaceRangeType != null)
            {
                // Only the literal "1" triggers the check, and the check runs in both passes. A
                // current document with that range type under an unsupported product is therefore
                // reported too.
                if (this.IsCartesianRangeImportNotAllowed() && workspaceRangeType.Value == "1")
                {
                    mergedParseResult.Errors.Add(new ParseResult.MessageEntry("ErrorImportOfCartesianRangeNotAllowed", workspaceNumber));
                    // The error goes to the global list, not to entryMessages, and from here on
                    // the range type entry and all later entries of this workspace are Error.
                    equalityType = EqualityType.Error;
                }

                // The range type entry itself is still added, so the disallowed value stays
                // visible, but as Error.
                var workspaceRangeTypeId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeTypeId(workspaceNumber), string.Empty);
                var workspaceRangeTypeValue = new ParseResult.ValueLabelPair(workspaceRangeType.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetRangeTypeEnumLabel(workspaceRangeType.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceRangeTypeId, workspaceRangeTypeValue, parseEntryType, equalityType, entryMessages);
            }

            var workspaceIsProtectedSpace = workspaceElement.Element("IsProtectedSpace");
            if (workspaceIsProtectedSpace != null)
            {
                var workspaceIsProtectedSpaceId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetIsProtectedSpaceId(workspaceNumber), string.Empty);
                var workspaceIsProtectedSpaceValue = new ParseResult.ValueLabelPair(workspaceIsProtectedSpace.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetIsProtectedSpaceEnumLabel(workspaceIsProtectedSpace.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceIsProtectedSpaceId, workspaceIsProtectedSpaceValue, parseEntryType, equalityType, entryMessages);
            }

            var workspaceMonitoringStop= workspaceElement.Element("MonitoringStop");
            if (workspaceMonitoringStop != null)
            {
                var workspaceMonitoringStopId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetMonitoringStopId(workspaceNumber), string.Empty);
                var workspaceMonitoringStopValue = new ParseResult.ValueLabelPair(workspaceMonitoringStop.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetMonitoringStopEnumLabel(workspaceMonitoringStop.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceMonitoringStopId, workspaceMonitoringStopValue, parseEntryType, equalityType, entryMessages);
            }

            var workspaceCheckCartesianSpeedInProtectedArea = workspaceElement.Element("CheckCartesianSpeedInProtectedArea");
            if (workspaceCheckCartesianSpeedInProtectedArea != null)
            {
                var workspaceCheckCartesianSpeedInProtectedAreaId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetCheckCartesianSpeedInProtectedAreaId(workspaceNumber), string.Empty);
                var workspaceCheckCartesianSpeedInProtectedAreaValue = new ParseResult.ValueLabelPair(workspaceCheckCartesianSpeedInProtectedArea.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetCheckCartesianSpeedInProtectedAreaEnumLabel(workspaceCheckCartesianSpeedInProtectedArea.Value));

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceCheckCartesianSpeedInProtectedAreaId, workspaceCheckCartesianSpeedInProtectedAreaValue, parseEntryType, equalityType, entryMessages);
            }

            // CartVel is a plain number and gets no enum label.
            var workspaceCartVel = workspaceElement.Element("CartVel");
            if (workspaceCartVel != null)
            {
                var workspaceCartVelId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetCartVelId(workspaceNumber), string.Empty);
                var workspaceCartVelValue = new ParseResult.ValueLabelPair(workspaceCartVel.Value, string.Empty);

                this.AddEntryAndMerge(
                    mergedParseResult, workspaceCartVelId, workspaceCartVelValue, parseEntryType, equalityType, entryMessages);
            }

            // The ReferenceRobRoot element feeds the moving-space id and its enum label; the XML
            // element name and the parameter name differ.
            var workspaceIsMoving = workspaceElement.Element("ReferenceRobRoot");
            if (workspaceIsMoving != null)
            {
                var workspaceIsMovingId = new ParseResult.ValueLabelPair(this.xmlImportParameterSet.RangeMonitoringParameter.GetIsMovingSpaceId(workspaceNumber), string.Empty);
                var workspaceIsMovingValue = new ParseResult.ValueLabelPair(workspaceIsMoving.Value, this.xmlImportParameterSet.RangeMonitoringParameter.GetIsMovingSpaceEnumLabel(workspaceIsMoving.Value));

                this.AddEntryAndMerge(mergedParseResult, workspaceIsMovingId, workspaceIsMovingValue, parseEntryType, equalityType, entryMessages);
            }
        }

        /// <summary>
        /// validate axes in imported file
        /// - check range anomalies like (axis is activated without bounds or is partially converted to away from robot etc)
        /// - check total count of activated axes within a workspace
        /// </summary>
        /// <param name="result">The parse result to work on</param>
        internal void ValidateAxes(ParseResult result)
        {
            // Axis range ids from both documents are collected once, and then grouped per
            // workspace below.
            var allAxesInParseResult = result.ReadValues.Keys.Where(x => this.xmlImportParameterSet.AxisRangeParameter.RangesAxesRegex.IsMatch(x)).ToList();

            // Only workspaces 1 through the configured maximum are checked, so entries for higher
            // workspace numbers are not validated here.
            for (uint workSpaceNumbers = 1;
                workSpaceNumbers <= this.xmlImportParameterSet.RangeMonitoringParameter.WorkspaceMonitoringSpacesCountMax;
                workSpaceNumbers++)
            {
                // The lambda below captures this per-iteration copy instead of the shared loop
                // variable.
                uint workSpaceNumber = workSpaceNumbers;

                // A workspace is validated only if at least one of its axis range ids is present
                // in the merged result.
                if (allAxesInParseResult.Where(x => this.xmlImportParameterSet.AxisRangeParameter.RangeNAxesRegex(workSpaceNumber).IsMatch(x))
                        .ToList().Any())
                {
                    this.ValidateAxesForActivation(result, workSpaceNumber);
                    // Version(8, 3) has undefined build and revision parts, so 8.3.0 compares
                    // greater than it and passes, while 8.2.9 does not. The version is
                    // FirmwareVersion, taken from the parameter set.
                    if (this.FirmwareVersion.CompareTo(new Version(8, 3)) >= 0)
                    {
                        this.ValidateAxes8384ForChangeActivation(result, workSpaceNumber);
                    }
                }
            }
        }

        /// <summary>
        /// validate axes in imported file
        /// - check whether imported and current bounds of activated axes fulfill rules for change activation in 8.3.x and 8.4.x
        /// </summary>
        /// <param name="result">The parse result to work on</param>
        /// <param name="workspaceNumber">The currently checked workspace number</param>
        internal void ValidateAxes8384ForChangeActivation(ParseResult result, uint workspaceNumber)
        {
            // validate that enabling of axes only takes place for complete axes
            for (uint axisNumber = 1; axisNumber <= this.xmlImportParameterSet.GeneralParameter.WorkspaceAxisCountMax; axisNumber++)
            {
                // Keys come from the merged result, so an axis counts as present when either
                // document supplied any of its ids.
                var allInputsWithAxisM = result.ReadValues.Keys.Where(
                    x => this.xmlImportParameterSet.AxisRangeParameter.RangeNAxisMRegex(workspaceNumber, axisNumber).IsMatch(x)).ToList();
                if (allInputsWithAxisM.Any())
                {
                    var isEnabledId = this.xmlImportParameterSet.AxisRangeParameter.GetAxisEnabledId(workspaceNumber, axisNumber);

                    // break ends the axis loop for the whole workspace, so once an axis has no
                    // enabled id, higher axes in this workspace are not examined.
                    if (!result.ReadValues.ContainsKey(isEnabledId))
                    {
                        break;
                    }

                    // Null means no current value, or a value CheckAxisIsEnabled could not
                    // interpret; both cases also end the loop.
                    bool? currentIsEnabled = null;
                    if (result.ReadValues[isEnabledId].Current != null)
                    {
                        currentIsEnabled = this.xmlImportParameterSet.AxisRangeParameter.CheckAxisIsEnabled(result.ReadValues[isEnabledId].Current.Value);
                    }

                    if (currentIsEnabled == null)
                    {
                        break;
                    }

                    bool? imporedIsEnabled = null;
                    if (result.ReadValues[isEnabledId].Imported != null)
                    {
                        imporedIsEnabled = this.xmlImportParameterSet.AxisRangeParameter.CheckAxisIsEnabled(result.ReadValues[isEnabledId].Imported.Value);
                    }

                    // Without a usable imported flag, the axis keeps its current state, so the
                    // checks below see no change of activation.
                    if (imporedIsEnabled == null)
                    {
                        imporedIsEnabled = currentIsEnabled;
                    }

                    // Only a switch from disabled to enabled requires every id in the axis's
                    // complete list. Example: when only the enabled flag and the lower bound are
                    // present for the axis, the missing upper bound fails the Except check.
                    if (!currentIsEnabled.Value && imporedIsEnabled.Value)
                    {
                        // The Except is against ids present from either document, so a bound that
                        // exists only in the current configuration also counts as supplied.
                        if (this.xmlImportParameterSet.AxisRangeParameter.GetCompleteAxisIdsList(workspaceNumber, axisNumber).Except(allInputsWithAxisM).Count() != 0)
                        {
                            result.Errors.Add(new ParseResult.MessageEntry("NewIncompleteAxisInWorkspace", axisNumber, workspaceNumber));
                            break;
                        }
                    }

                    // This applies when the axis ends up disabled, whether it is being disabled
                    // now or was already disabled.
                    if (!imporedIsEnabled.Value)
                    {
                        var lowerBoundId = this.xmlImportParameterSet.AxisRangeParameter.GetAxisLowerBoundId(workspaceNumber, axisNumber);
                        // Passing the current state decides the direction. An axis being disabled
                        // turns Equals bounds into Differs, while an axis that stays disabled
                        // turns Differs bounds back into Equals. In both cases the bound's Result
                        // is cleared.
                        ForceEqualityTypeOfId(result, lowerBoundId, currentIsEnabled.Value);

                        var upperBoundId = this.xmlImportParameterSet.AxisRangeParameter.GetAxisUpperBoundId(workspaceNumber, axisNumber);
                        ForceEqualityTypeOfId(result, upperBoundId, currentIsEnabled.Value);

                        // The info is added only when the import disables an axis that is
                        // currently enabled.
                        if (currentIsEnabled.Value)
                        {
                            result.Infos.Add(new ParseResult.MessageEntry("InvalidAxisBoundsForInactiveAxis", axisNumber, workspaceNumber));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// validate axes in imported file
        /// - check whether axis bounds for activated axis are invalid and need to be disabled
        /// - make sure there are not too many activated axes within one workspace
        /// </summary>
        /// <param name="result">The parse result to work on</param>
        /// <param name="workspaceNumber">The currently checked workspace number</param>
        internal void ValidateAxesForActivation(ParseResult result, uint workspaceNumber)
        {
            // validate that there are not too many axes activated within a workspace
            var allImportedAxesEnabled = result.ReadValues.Where(
                x => this.xmlImportParameterSet.AxisRangeParameter.RangeNAxesEnabledRegex(workspaceNumber).IsMatch(x.Key) && x.Value != null
                                                                                                                         && (x.Value.Current != null || x.Value.Imported != null)).ToList();

            // get all activated imported axes where relevant bounds are to set to 0
            var activeImportAxes = (from x in allImportedAxesEnabled
                where x.Value.Imported != null
                let value = new
                {
                    // allImportedAxesEnabled holds every enabled-flag entry of this workspace that
                    // has a value from either document. This query keeps those whose imported
                    // value CheckAxisIsEnabled reports as true; a null result from it does not
                    // match.
                    kvp = x,
                    importIsEnabled = this.xmlImportParameterSet.AxisRangeParameter.CheckAxisIsEnabled(x.Value.Imported.Value)
                }
                where value.importIsEnabled == true
                select value.kvp).ToList();

            // The imported enabled axes are checked on their own first; when they alone exceed the
            // limit, the merged check below is skipped.
            if (activeImportAxes.Count > this.xmlImportParameterSet.GeneralParameter.WorkspaceActivatedAxisCountMax)
            {
                result.Errors.Add(new ParseResult.MessageEntry("ImportNoWorkspaceAxisLeft", workspaceNumber, this.xmlImportParameterSet.GeneralParameter.WorkspaceActivatedAxisCountMax));
                return;
            }

            // combine activate current axes with activated imported axes, where relevant bounds are to set to 0
            var combinedActiveAxes =  (from x in allImportedAxesEnabled
                where x.Value.Imported == null
                let currentIsEnabled = this.xmlImportParameterSet.AxisRangeParameter.CheckAxisIsEnabled(x.Value.Current.Value)
                where currentIsEnabled == true
                    select x).Union(activeImportAxes).ToList();

            // Merged count: current-only axes that are enabled, plus imported enabled axes. An
            // axis the import disables is not counted even if it is enabled now. Example: with a
            // limit of 3, import enabling axes 1 and 2 plus current-only enabled axes 3 and 4
            // gives 4, so the error is added.
            if (combinedActiveAxes.Count > this.xmlImportParameterSet.GeneralParameter.WorkspaceActivatedAxisCountMax)
            {
                result.Errors.Add(new ParseResult.MessageEntry("ImportTooManyActivatedAxisAfterMerge", workspaceNumber, this.xmlImportParameterSet.GeneralParameter.WorkspaceActivatedAxisCountMax));
            }
        }

        /// <summary>
        /// validate spheres in imported file
        /// - check that not too many spheres are imported
        /// - check that spheres are startijng with sphere 1 and do not contain any gaps
        /// - check that a tool has defintions of active and desactivated spheres all in all having at most 32 entries
        /// </summary>
        /// <param name="result">The parse result to work on</param>
        internal void ValidateSpheres(ParseResult result)
        {
            // Counts sphere enabled ids over tools 1 to ToolsCount only, and is compared with the
            // configuration-wide limit after the loop.
            int totalSpheresOfAllToolsCount = 0;
            // Keys come from both documents, so spheres that already exist in the current
            // configuration count toward every limit below.
            var allSpheresInParseResult = result.ReadValues.Select(readValue => readValue.Key).Where(
                sphere => this.xmlImportParameterSet.ToolSphereParameter.ToolsSpheresEnabledRegex.IsMatch(sphere)).ToList();

            for (uint toolNumbers = 1; toolNumbers <= this.xmlImportParameterSet.ToolParameter.ToolsCount; toolNumbers++)
            {
                var currentToolSpheres = new List<uint>();
                foreach (var sphere in allSpheresInParseResult)
                {
                    // The tool-specific regex selects this tool's sphere enabled ids. Its Number
                    // group carries the sphere number.
                    var match = this.xmlImportParameterSet.ToolSphereParameter.ToolNSpheresEnabledRegex(toolNumbers).Match(sphere);
                    if (match.Success)
                    {
                        // uint.Parse throws rather than skipping when the Number group text is not
                        // an unsigned number.
                        currentToolSpheres.Add(uint.Parse(match.Groups["Number"].Value));
                        totalSpheresOfAllToolsCount++;
                    }
                }

                // Sorting lets the first-sphere and gap checks compare neighbours. Example: 4, 1,
                // 2 sorts to 1, 2, 4.
                currentToolSpheres.Sort();
                // The limit applies to the count of distinct enabled ids per tool, not to the
                // highest sphere number.
                if (currentToolSpheres.Count > this.xmlImportParameterSet.ToolSphereParameter.SpheresPerTool)
                {
                    result.Errors.Add(new ParseResult.MessageEntry("TooManySpheresAtTool", toolNumbers, this.xmlImportParameterSet.ToolSphereParameter.SpheresPerTool));
                }

                // Example: spheres 2 and 3 without 1 add FirstSphereAtToolMissing, carrying the
                // tool number and 2.
                if (currentToolSpheres.Count > 0 && currentToolSpheres[0] != 1)
                {
                    result.Errors.Add(new ParseResult.MessageEntry("FirstSphereAtToolMissing", toolNumbers, currentToolSpheres[0]));
                }

                // check that no sphere is missing to have a complete tool set
                for (int i = 0; i < currentToolSpheres.Count - 1; i++)
                {
                    // Despite its name, the value here is a sphere number of the current tool.
                    uint actualToolNumber = currentToolSpheres[i];
                    uint nextToolNumber = currentToolSpheres[i + 1];

                    // Example: sorted 1, 2, 4 reports one gap, between 2 and 4. A run of several
                    // missing numbers is reported once, as a single pair of neighbours.
                    if (actualToolNumber + 1 != nextToolNumber)
                    {
                        result.Errors.Add(new ParseResult.MessageEntry("SphereGapAtToolBetweenSpheres", toolNumbers, actualToolNumber, nextToolNumber));
                    }
                }
            }

            // The configuration-wide limit is checked once, after all tools have been counted.
            if (totalSpheresOfAllToolsCount > this.xmlImportParameterSet.ToolSphereParameter.SpheresPerConfiguration)
            {
                result.Errors.Add(new ParseResult.MessageEntry("TooManySpheresAtAll", totalSpheresOfAllToolsCount, this.xmlImportParameterSet.ToolSphereParameter.SpheresPerConfiguration));
            }

            // Completeness is checked even when errors were found above, so a tool can collect
            // count, gap and completeness errors together.
            this.ValidateCompleteSpheres(result);
        }

        /// <summary>
        /// Set parseResult Entry Results to NUlL and change Equalitytype if needed
        /// </summary>
        /// <param name="result">The parse result</param>
        /// <param name="theId">The current ID of the Parse Entry</param>
        /// <param name="changeToDiffers">True, if entry should be Differs Type, false for Equals Type</param>
        private static void ForceEqualityTypeOfId(ParseResult result, string theId, bool changeToDiffers)
        {
            // An id that is missing is ignored, so callers may pass bound ids that neither
            // document supplied.
            if (result.ReadValues.ContainsKey(theId))
            {
                // Result is cleared in both directions before the type is adjusted.
                result.ReadValues[theId].Result = null;
                if (changeToDiffers)
                {
                    // Only Equals becomes Differs. Error, Filtered and Untouched entries keep
                    // their type.
                    if (result.ReadValues[theId].EqualityType == EqualityType.Equals)
                    {
                        result.ReadValues[theId].EqualityType = EqualityType.Differs;
                    }
                }
                else
                {
                    // Only Differs becomes Equals, the reverse of the branch above. Other types
                    // are left unchanged.
                    if (result.ReadValues[theId].EqualityType == EqualityType.Differs)
                    {
                        result.ReadValues[theId].EqualityType = EqualityType.Equals;
                    }
                }
            }
        }

        /// <summary>
        /// validate spheres in imported file
        /// - check if spheres have full set of parameters, so that no Change activation is needed.
        /// </summary>
        /// <param name="result">The parse result to work on</param>
        private void ValidateCompleteSpheres(ParseResult result)
        {
            // Tool ids from both documents are collected once, then narrowed per tool and per
            // sphere below.
            var allToolsInParseResult = result.ReadValues.Keys.Where(x => this.xmlImportParameterSet.ToolParameter.ToolRegex.IsMatch(x)).ToList();
            for (uint toolNumbers = 1; toolNumbers <= this.xmlImportParameterSet.ToolParameter.ToolsCount; toolNumbers++)
            {
                uint toolNumber = toolNumbers;
                // The per-tool copy keeps each lambda bound to its own tool number.
                var currentToolSpheres = allToolsInParseResult.Where(
                    x => this.xmlImportParameterSet.ToolSphereParameter.ToolNSpheresRegex(toolNumber).IsMatch(x)).ToList();

                // Tools with no sphere ids in the merged result are skipped without checking their
                // sphere numbers.
                if (currentToolSpheres.Any())
                {
                    for (uint sphereNumbers = 1;
                        sphereNumbers <= this.xmlImportParameterSet.ToolSphereParameter.SpheresPerTool;
                        sphereNumbers++)
                    {
                        uint sphereNumber = sphereNumbers;
                        // Despite its name, this collects every id of sphere m of the tool from
                        // either document, not only the enabled ids.
                        var imporedToolSphereEnabledIds = currentToolSpheres.Where(
                            x => this.xmlImportParameterSet.ToolSphereParameter.ToolNSphereMRegex(toolNumber, sphereNumber).IsMatch(x)).ToList();

                        // A sphere is checked only when at least one of its ids is present.
                        // Example: when only the enabled flag and X are present, the Y, Z and
                        // radius ids from the complete list remain after Except and the error is
                        // added.
                        if (imporedToolSphereEnabledIds.Any() && this.xmlImportParameterSet.ToolSphereParameter.GetCompleteSphereIdsList(toolNumber, sphereNumber).Except(imporedToolSphereEnabledIds).Count() != 0)
                        {
                            result.Errors.Add(new ParseResult.MessageEntry("NewIncompleteSphereAtTool", sphereNumber, toolNumber));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for every installed product except SafeOperation and SafeVelocityMonitoring;
        /// ParseWorkspace uses it to reject range type "1".
        /// </summary>
        private bool IsCartesianRangeImportNotAllowed()
        {
            return (this.InstalledSafetyProduct != SafetyProductEnum.SafeOperation) && !(this.InstalledSafetyProduct
                            == SafetyProductEnum.SafeVelocityMonitoring);
        }
    }
}
