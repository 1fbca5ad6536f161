/*
 * Moves linear-unit parameters between a view model and an XML file. Export builds a fixed
 * KLDefinition tree from the view model's two frames, soft bounds and flags, then saves it. Import
 * validates the file against an embedded schema while loading it, and collects errors and
 * warnings. On any error it shows them in a message box. Otherwise it passes the root element to
 * the core importer, which picks an ExternalKinematic block and writes its values back into the
 * view model. Parsing and validation finish before any view-model property is touched, so a file
 * with schema errors changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.Properties;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// Holds no state; every member is static and acts only on the view model passed in.
    /// </summary>
    internal class LinearUnitImportExport
    {
        #region [Methods]

        /// <summary>
        /// Builds the whole document in memory first and then saves it under the given name.
        /// </summary>
        public static void Export(string fileName, LinearUnitParameterViewModel linearUnitParameter)
        {
            CreateXmlExportDocument(linearUnitParameter).Save(fileName);
        }

        /// <summary>
        /// Schema errors are collected and shown rather than thrown. A file that is not well-formed
        /// XML makes the load throw, and that exception reaches the caller.
        /// </summary>
        public static void Import(string fileName, LinearUnitParameterViewModel linearUnitParameter)
        {
            XmlReaderSettings settings = new XmlReaderSettings {ValidationType = ValidationType.Schema};
            // Without this flag, validation warnings such as elements with no matching schema
            // declaration would never reach the handler below.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            // The schema text comes from a resource string and is parsed again on each import.
            XmlSchema schema = XmlSchema.Read(new StringReader(Resources.KLDefinition), null);
            settings.Schemas.Add(schema);

            List<string> errors = new List<string>();
            List<string> warnings = new List<string>();
            // The handler runs during the load below and appends to the two lists captured here.
            // When an exception is attached, the message is prefixed with its line and column.
            settings.ValidationEventHandler += (sender, e) =>
                {
                    string source = null;
                    if (e.Exception != null)
                        source = $"{Resources.XmlLine}{e.Exception.LineNumber}{Resources.XmlCharacter}{e.Exception.LinePosition}: ";

                    if (e.Severity == XmlSeverityType.Error)
                        errors.Add($"{source}{e.Message}");
                    else
                        warnings.Add($"{source}{e.Message}");
                };

            XElement rootElement;
            // Disposing the reader releases the file as soon as the tree is loaded, before any
            // message box opens.
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                rootElement = XElement.Load(reader);
            }

            // Warnings are reported only alongside errors. A file that has warnings but no errors
            // is imported silently.
            if (errors.Count > 0)
            {
                // The fold starts from the error header, and each error adds its own line. For
                // example, two errors give header, error 1, newline, error 2, newline.
                string fullErrorText = errors.Aggregate(Resources.XmlError, (current, error) => $"{current}{error.ToString(CultureInfo.InvariantCulture)}{Environment.NewLine}");
                if (warnings.Count > 0)
                {
                    fullErrorText += Resources.XmlAndWarning;
                    fullErrorText = warnings.Aggregate(fullErrorText, (current, warning) => $"{current}{warning}{Environment.NewLine}");
                }

                System.Windows.MessageBox.Show(fullErrorText, "XML Import Error");
            }
            else
            {
                // Reached only when validation found no errors.
                ImportXmlDocumentCore(rootElement, linearUnitParameter);
            }
        }

        /// <summary>
        /// Numbers are written as XElement content, which formats them culture-independently with a
        /// dot as decimal separator, and booleans become "true" or "false". RobotOrientation
        /// repeats the flange frame's B value, and the import later reads it back into that same B.
        /// </summary>
        private static XDocument CreateXmlExportDocument(LinearUnitParameterViewModel linearUnitParameter)
        {
            XDocument document = new XDocument(
                new XElement("KLDefinition", 
                    new XElement("ExternalKinematic", 
                        new XElement("Transformation", 
                            new XAttribute("Name", "EtTa1Kr"),
                            new XElement("X", linearUnitParameter.FrameAxis1.Value.X, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("Y", linearUnitParameter.FrameAxis1.Value.Y, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("Z", linearUnitParameter.FrameAxis1.Value.Z, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("A", linearUnitParameter.FrameAxis1.Value.A, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32")),
                            new XElement("B", linearUnitParameter.FrameAxis1.Value.B, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32")),
                            new XElement("C", linearUnitParameter.FrameAxis1.Value.C, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32"))),
                        new XElement("Transformation",
                            new XAttribute("Name", "EtTfla3"),
                            new XElement("X", linearUnitParameter.FrameFlange.Value.X, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("Y", linearUnitParameter.FrameFlange.Value.Y, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("Z", linearUnitParameter.FrameFlange.Value.Z, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("A", linearUnitParameter.FrameFlange.Value.A, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32")),
                            new XElement("B", linearUnitParameter.FrameFlange.Value.B, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32")),
                            new XElement("C", linearUnitParameter.FrameFlange.Value.C, new XAttribute("Unit", "°"), new XAttribute("DataType", "Float32"))),
                        new XElement("SOFT_END",
                            new XElement("N", linearUnitParameter.SoftBoundsAxis1.LowerSoftBound.Value, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32")),
                            new XElement("P", linearUnitParameter.SoftBoundsAxis1.UpperSoftBound.Value, new XAttribute("Unit", "mm"), new XAttribute("DataType", "Float32"))),
                        new XElement("RAT_MOT_AX", linearUnitParameter.IsMotorRatioPositive),
                        new XElement("RackPosition", linearUnitParameter.RackSwitched),
                        new XElement("CarOrientation", linearUnitParameter.CarriageRotated),
                        new XElement("RobotOrientation", linearUnitParameter.FrameFlange.Value.B))));
            return document;
        }

        /// <summary>
        /// With several ExternalKinematic elements, the last one whose Number attribute is 1 is
        /// used. If none has it, a message is shown and nothing is changed. A single element is
        /// used whatever its attributes are. With none, the method does nothing.
        /// </summary>
        private static void ImportXmlDocumentCore(XElement rootElement, LinearUnitParameterViewModel linearUnitParameter)
        {
            int extKinDataCount = rootElement.Descendants("ExternalKinematic").Count();
            XContainer extKinData = null;
            if (extKinDataCount > 1)
            {
                foreach (XElement xml in rootElement.Descendants("ExternalKinematic"))
                {
                    if (!xml.HasAttributes)
                        continue;

                    XAttribute numberAttribute = xml.Attribute("Number");
                    // A Number value that is not an integer makes Convert.ToInt32 throw a
                    // FormatException.
                    if (numberAttribute != null && Convert.ToInt32(numberAttribute.Value) == 1)
                        extKinData = xml;
                }

                if (extKinData == null)
                    System.Windows.MessageBox.Show(Resources.XmlNoExtKin1, "XML Content Error");
            }
            else if (extKinDataCount == 1)
            {
                extKinData = rootElement.Descendants("ExternalKinematic").First();
            }

            if (extKinData != null)
            {
                // The query is lazy and searches at any depth. A Transformation that lacks the
                // Name attribute or any of the six axis elements throws a NullReferenceException
                // when the loop below reaches it.
                var xmlTransformations = extKinData.Descendants("Transformation").Select(xmlTransformation => new 
                {
                    Name = xmlTransformation.Attribute("Name").Value,
                    X = xmlTransformation.Element("X").Value,
                    Y = xmlTransformation.Element("Y").Value,
                    Z = xmlTransformation.Element("Z").Value,
                    A = xmlTransformation.Element("A").Value,
                    B = xmlTransformation.Element("B").Value,
                    C = xmlTransformation.Element("C").Value
                });

                // Fixing the separator to "." makes parsing independent of the machine's culture
                // and matches the format the export writes.
                NumberFormatInfo format = new NumberFormatInfo{NumberDecimalSeparator = "."};
                foreach (var xmlTransformation in xmlTransformations)
                {
                    // Transformations with any other name are ignored. If a name occurs twice, the
                    // later one overwrites the earlier.
                    if (xmlTransformation.Name.Equals("EtTa1Kr"))
                    {
                        linearUnitParameter.FrameAxis1.Value = new Frame(
                            Convert.ToDouble(xmlTransformation.X, format),
                            Convert.ToDouble(xmlTransformation.Y, format),
                            Convert.ToDouble(xmlTransformation.Z, format),
                            Convert.ToDouble(xmlTransformation.A, format),
                            Convert.ToDouble(xmlTransformation.B, format),
                            Convert.ToDouble(xmlTransformation.C, format));
                    }
                    else if (xmlTransformation.Name.Equals("EtTfla3"))
                    {
                        linearUnitParameter.FrameFlange.Value = new Frame(
                            Convert.ToDouble(xmlTransformation.X, format),
                            Convert.ToDouble(xmlTransformation.Y, format),
                            Convert.ToDouble(xmlTransformation.Z, format),
                            Convert.ToDouble(xmlTransformation.A, format),
                            Convert.ToDouble(xmlTransformation.B, format),
                            Convert.ToDouble(xmlTransformation.C, format));
                    }
                }

                // A missing SOFT_END, N or P element throws here. By then the frames have already
                // been updated, so the view model is left partly imported.
                linearUnitParameter.SoftBoundsAxis1.LowerSoftBound.Value = Convert.ToDouble(
                    extKinData.Element("SOFT_END").Element("N").Value,
                    format);
                linearUnitParameter.SoftBoundsAxis1.UpperSoftBound.Value = Convert.ToDouble(
                    extKinData.Element("SOFT_END").Element("P").Value,
                    format);
                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on
                // anything else.
                linearUnitParameter.RackSwitched = Convert.ToBoolean(extKinData.Element("RackPosition").Value);
                linearUnitParameter.CarriageRotated = Convert.ToBoolean(extKinData.Element("CarOrientation").Value);

                // This step must follow the transformation loop. It replaces only B of the flange
                // frame just read. For example, EtTfla3 with B = 90 and RobotOrientation = 180
                // leaves B at 180.
                Frame fr = linearUnitParameter.FrameFlange.Value;
                linearUnitParameter.FrameFlange.Value = new Frame(
                    fr.X,
                    fr.Y,
                    fr.Z,
                    fr.A, 
                    Convert.ToDouble(extKinData.Element("RobotOrientation").Value, format), 
                    fr.C);

                // Only the exact strings "-" and "+", or the "false" and "true" written by the
                // export, change the motor ratio; any other content leaves the current ratio as it is.
                string ratMotAx = extKinData.Element("RAT_MOT_AX").Value;
                if (ratMotAx.Equals("-") || ratMotAx.Equals("false"))
                {
                    // The export writes IsMotorRatioPositive here, so an exported "false"
                    // round-trips to a negative ratio.
                    linearUnitParameter.ForceNegativeMotorRatioN();
                }
                else if (ratMotAx.Equals("+") || ratMotAx.Equals("true"))
                {
                    linearUnitParameter.ForcePositiveMotorRatioN();
                }
            }
        }
        #endregion
    }
}
