/*
 * Reads two settings from a ProConOS NCO configuration XML into the view model, and writes them
 * back into the controller's copy of that file. Reading scans the stream and copies the
 * MaxNumConnections and MaxUserDataSize attributes into the matching view model values. Writing
 * loads the controller's file, overwrites those two attributes with the view model's text, and
 * validates the result against a schema chosen by the controller's firmware version. It then saves
 * the document to the output stream without indentation. The view model is the only shared state,
 * and a fresh XmlValidator is built for every write.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using BelneVel.AtomsServices.Model;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.Attributes;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.Interfaces;

    /// <summary>
    /// Class that can serialize a 'proconos.nco' to th the main model and vice versa.
    /// </summary>
    public class ProConOsNcoSerializer : IProConOsNcoSerializer
    {
        /// <summary>
        /// Source and target of both settings, and also the supplier of the firmware version and
        /// display name used during validation.
        /// </summary>
        private readonly IProConOsEditorViewModel viewModel;
        private XmlValidator validator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProConOsNcoSerializer" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <exception cref="System.ArgumentNullException">viewModel</exception>
        [UseAsMockUp]
        public ProConOsNcoSerializer(IProConOsEditorViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            this.viewModel = viewModel;
        }

        /// <summary>
        /// Reads the pro con os nco XML from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <exception cref="System.ArgumentNullException">stream</exception>
        public void ReadProConOsNcoXmlFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // With DtdProcessing.Prohibit the reader throws as soon as the input contains a
            // DOCTYPE declaration.
            using (XmlTextReader reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit })
            {
                // Every element is visited in document order with no depth check, so a matching
                // element anywhere in the tree counts. When an element repeats, the last
                // occurrence that carries the attribute wins.
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    switch (reader.Name)
                    {
                        case "ConnectionSettings":
                            // GetAttribute returns null when the attribute is absent, and
                            // StoreValue then leaves the view model value as it was.
                            StoreValue(reader.GetAttribute("MaxNumConnections"), this.viewModel.MaxNumConnections);
                            break;

                        case "MemorySettings":
                            StoreValue(reader.GetAttribute("MaxUserDataSize"), this.viewModel.MaxUserDataSize);
                            break;

                        default:
                            // do nothing
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the pro con os nco XML to stream using file from controller.
        /// </summary>
        /// <param name="fromStream">From stream.</param>
        /// <param name="toStream">To stream.</param>
        /// <exception cref="System.ArgumentNullException">
        /// fromStream
        /// or
        /// toStream
        /// </exception>
        public void WriteProConOsNcoXmlToStreamUsingFileFromController(Stream fromStream, Stream toStream)
        {
            if (fromStream == null)
            {
                throw new ArgumentNullException("fromStream");
            }

            if (toStream == null)
            {
                throw new ArgumentNullException("toStream");
            }

            using (var writer = new XmlTextWriter(toStream, Encoding.UTF8) { Formatting = Formatting.None })
            {
                // Update, validate, then save: an exception thrown from OnValidationError during
                // validation leaves the method before anything is saved to the writer.
                XDocument xmlRoot = this.UpdateproConOsNcoFileInController(fromStream);
                this.ValidateProconOsNcoXmlAgainstXmlSchema(xmlRoot.ToString());
                xmlRoot.Save(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// A missing attribute (null value) or a missing target leaves the existing value
        /// untouched, so reading never clears a setting.
        /// </summary>
        private static void StoreValue(string value, IValueData valueData)
        {
            if (value == null)
            {
                return;
            }

            if (valueData == null)
            {
                return;
            }

            valueData.TextValue = value;
        }

        /// <summary>
        /// Only existing attributes are replaced, and nothing is ever added. The root must be named
        /// ProConOSNcoConfig, and only the first direct child of each name is used. A file with a
        /// different root comes back unchanged.
        /// </summary>
        private XDocument UpdateproConOsNcoFileInController(Stream stream)
        {
            XDocument document;

            using (XmlTextReader reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit })
            {
                document = XDocument.Load(reader);
                XElement element = document.Element("ProConOSNcoConfig");
                if (element == null)
                {
                    return document;
                }

                XElement elementConnectionSettings = element.Elements("ConnectionSettings").FirstOrDefault();
                if (elementConnectionSettings != null)
                {
                    XAttribute maxNumConnectionAttribute = elementConnectionSettings.Attribute("MaxNumConnections");
                    if (maxNumConnectionAttribute != null)
                    {
                        maxNumConnectionAttribute.SetValue(this.viewModel.MaxNumConnections.TextValue);
                    }
                }

                // The early return keeps any MaxNumConnections update already made above.
                XElement elementMemorySettings = element.Elements("MemorySettings").FirstOrDefault();
                if (elementMemorySettings == null)
                {
                    return document;
                }

                XAttribute maxUserDataSizeAttribute = elementMemorySettings.Attribute("MaxUserDataSize");
                if (maxUserDataSizeAttribute != null)
                {
                    maxUserDataSizeAttribute.SetValue(this.viewModel.MaxUserDataSize.TextValue);
                }
            }

            return document;
        }

        /// <summary>
        /// The validator is rebuilt on each call, so the current firmware version of the device
        /// controller is read every time.
        /// </summary>
        private void ValidateProconOsNcoXmlAgainstXmlSchema(string xmlText)
        {
            this.validator = this.CreateXmlValidator();
            XDocument doc = XDocument.Parse(xmlText);
            try
            {
                this.validator.HasScheme(doc);
            }
            catch (Exception)
            {
            }

            if (this.validator == null)
            {
                return;
            }

            // OnValidationError is attached only for the duration of this Validate call.
            this.validator.ValidationError += this.OnValidationError;
            this.validator.Validate(doc.ToString());
            this.validator.ValidationError -= this.OnValidationError;
        }

        private XmlValidator CreateXmlValidator()
        {
            // Resolves to "<entry assembly folder>/Schemes/KRCSchemes.zip".
            var zipfile = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Schemes"),  "KRCSchemes.zip");
            // The Version constructor throws on a malformed string. A value like "8.3.1" gives
            // Major 8, Minor 3, Build 1 and Revision -1, and the schema lookup compares Major and
            // Minor against the archive's folder names.
            var krcVersion = new Version(this.viewModel.DeviceController.FirmwareVersion);
            var validator = new XmlValidator(new SchemaSetProvider(zipfile), krcVersion);
            return validator;
        }

        /// <summary>
        /// Errors that carry no line information are ignored. The first error with line information
        /// throws a LocalizableException naming the controller, which ends validation and the
        /// write.
        /// </summary>
        private void OnValidationError(object sender, XmlValidationErrorEventArgs e)
        {
            if (!e.HasLineInfo)
            {
                return;
            }

            throw new LocalizableException(
                new MessageInfo
                {
                    MessageKey = "ProConOsNco_XmlValidationOnCodeGeneration",
                    MessageResource = "BelneVel.SignalConnection.KrcIoAdapter.Common",
                    MessageArguments = new List<string> { this.viewModel.DeviceController.DisplayName }
                },
                LocalizableException.SeverityLevel.Error,
                LocalizableException.LogLevel.Client);
        }
    }
}
