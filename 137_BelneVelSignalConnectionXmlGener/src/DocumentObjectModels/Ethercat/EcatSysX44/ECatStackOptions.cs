/*
 * Holds the EtherCAT stack settings written as the ECatStackOptions element, and lets the settings
 * that no user interface exposes be carried over from an existing configuration file. The
 * constructor copies bus cycle time, restart mode and topology refresh time from the supplied
 * stack options and fixes defaults for the rest. ImportData, when called before WriteXml, finds
 * the named external file, reads its ECatStackOptions node and overwrites only the properties
 * named in the two non-UI lists. WriteXml first writes a comment listing those names, then the
 * element with all its attributes.
 */
using Syritia.Archive;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatSysX44
{
    internal class ECatStackOptions : IXmlSerializable, IDataPreventer
    {
        #region ctor
        public ECatStackOptions(IEtherCatStackOptions stackOptions)
        {
            this.BusCycleTimeMs = stackOptions.BusCycleTime;
            // Defaults kept when no import happens or an imported attribute is missing or
            // unparsable: SchedTickOffset 1, MultiFrameLossLimit 16, MultiCycCmdWkcErrLimit 3,
            // AddSlavesToDiagMgr false; DCMode keeps the bool default false.
            this.SchedTickOffset = 1;
            this.RestartMode = stackOptions.RestartMode;
            this.MultiFrameLossLimit = 16;
            this.MultiCycCmdWkcErrLimit = 3;
            this.AddSlavesToDiagMgr = false;
            this.TopologyChangeDelay = stackOptions.TopologyRefreshTime;
        }
        #endregion

        #region List of not user interface configurable parameter
        /// <summary>
        /// Entries must match public property names, because the import finds the property by this
        /// string ignoring case and the XML attribute by the same string with exact case. The same
        /// entries form the comment written before the element.
        /// </summary>
        private readonly List<string> nonUserInterfaceBoolParameter = new List<string>{
                                                "AddSlavesToDiagMgr",
                                                "DCMode"
                                              };

        private readonly List<string> nonUserInterfaceUintParameter = new List<string>{
                                                "SchedTickOffset",
                                                "MultiCycCmdWkcErrLimit",
                                                "MultiFrameLossLimit"
                                              };
        #endregion

        #region ImportData
        public void ImportData(IDeviceController deviceController, string fileName)
        {
            // string.Equals here is ordinal and case-sensitive, and only the first file with that
            // display name is used; with no match nothing changes.
            var file = deviceController.ExternalFiles.FirstOrDefault(x => string.Equals(x.DisplayName, fileName));
            if (file != null)
            {
                IArchiveFile configFile = file.GetArchiveFile();
                if (configFile != null)
                {
                    // The using block disposes the stream even when XmlDocument.Load throws on
                    // malformed content; the exception still propagates.
                    using (Stream configStream = configFile.OpenRead())
                    {
                        XmlDocument document = new XmlDocument();
                        document.Load(configStream);
                        // The XPath is absolute, so the node is found only when the root element
                        // is ECat_SYS_X44 with a direct ECatStackOptions child, the shape
                        // ECatSysX44Root writes.
                        XmlNode ecatStackOptionsNode = document.DocumentElement?.SelectSingleNode("/ECat_SYS_X44/ECatStackOptions");
                        if (ecatStackOptionsNode != null)
                        {
                            this.SetNonUiParamAttributesToGeneratedValue(ecatStackOptionsNode);
                        }
                    }
                }
            }
        }
        #endregion

        #region Properties
        public bool AddSlavesToDiagMgr { get; private set; }

        /// <summary>
        /// BusCycleTimeMs, RestartMode and TopologyChangeDelay are get-only and in neither list, so
        /// an import never changes them.
        /// </summary>
        public uint BusCycleTimeMs { get; }

        public bool DCMode { get; private set; }

        public uint MultiCycCmdWkcErrLimit { get; private set; }

        public uint MultiFrameLossLimit { get; private set; }

        public ECatRestartMode RestartMode { get; }
        
        public uint SchedTickOffset { get; private set; }

        public uint TopologyChangeDelay { get; }
        #endregion

        #region GetSchema

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // no schema used, because code is generated
            return null;
        }
        #endregion

        #region ReadXml
        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new System.NotSupportedException();
        }
        #endregion

        #region WriteXml
        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            // The comment is written before the element starts, so it appears as a sibling ahead
            // of ECatStackOptions.
            WriteCommentForNotGeneratedValues(writer);

            writer.WriteStartElement("ECatStackOptions");

            writer.WriteStartAttribute("BusCycleTimeMs");
            writer.WriteValue(this.BusCycleTimeMs);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("SchedTickOffset");
            writer.WriteValue(this.SchedTickOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("RestartMode");
            // The enum member name, lowered with the invariant culture.
            writer.WriteValue(this.RestartMode.ToString().ToLowerInvariant());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MultiFrameLossLimit");
            writer.WriteValue(this.MultiFrameLossLimit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("MultiCycCmdWkcErrLimit");
            writer.WriteValue(this.MultiCycCmdWkcErrLimit);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("AddSlavesToDiagMgr");
            writer.WriteValue(this.AddSlavesToDiagMgr);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("TopologyChangeDelay");
            writer.WriteValue(this.TopologyChangeDelay);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DCMode");
            // Written as the text true or false, which bool.TryParse reads back on a later import.
            writer.WriteValue(this.DCMode.ToString().ToLower());
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        private void WriteCommentForNotGeneratedValues(XmlWriter writer)
        {
            // With the current lists this yields
            // AddSlavesToDiagMgr,DCMode,SchedTickOffset,MultiCycCmdWkcErrLimit,MultiFrameLossLimit:
            // bool names first, no spaces.
            var notGeneratedvalues = string.Join(",", nonUserInterfaceBoolParameter.Concat(nonUserInterfaceUintParameter));
            writer.WriteComment(string.Concat("The values of the parameters '", notGeneratedvalues, "' will not be changed at the code generation."));
        }
        #endregion

        private void SetNonUiParamAttributesToGeneratedValue(XmlNode ecatStackOptionsNode)
        {
            // Attributes is null only for node kinds that cannot carry attributes; then nothing is
            // imported.
            var attributes = ecatStackOptionsNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            foreach (var parameter in this.nonUserInterfaceUintParameter)
            {
                uint parsedValue;
                if (attributes[parameter] != null)
                {
                    // Worked cases: MultiFrameLossLimit="20" sets 20, while "-1" or "abc" fail
                    // uint.TryParse and leave 16 in place.
                    var wasParsed = uint.TryParse(attributes[parameter].Value, out parsedValue);
                    if (wasParsed)
                    {
                        // Lookup by the list name; a name with no matching public instance
                        // property is skipped without error.
                        PropertyInfo prop = this.GetType().GetProperty(parameter, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        if (prop != null)
                        {
                            prop.SetValue(this, parsedValue);
                        }
                    }
                }
            }
            foreach (var parameter in this.nonUserInterfaceBoolParameter)
            {
                bool parsedValue;
                if (attributes[parameter] != null)
                {
                    // bool.TryParse accepts true or false in any letter case; other text, such as
                    // 1, leaves the current value.
                    var wasparsed = bool.TryParse(attributes[parameter].Value, out parsedValue);
                    if (wasparsed)
                    {
                        PropertyInfo prop = this.GetType().GetProperty(parameter, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                        if (prop != null)
                        {
                            prop.SetValue(this, parsedValue);
                        }
                    }
                }
            }
        }
    }
}
