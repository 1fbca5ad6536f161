namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using BelneVel.AtomsServices.Model;
    using BelneVel.CoreUtil.Attributes;

    /// <summary>
    /// Class that can serialize the 'ProConOS.xml' (the soft PLC's settings on the controller) to the main model
    /// and vice versa: one element per setting of the editor, named like the setting, holding its text value.
    /// </summary>
    public class ProConOsSerializer
    {
        /// <summary>
        /// The name of the document element.
        /// </summary>
        public const string RootElementName = "ProConOS";

        private readonly IProConOsEditorViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProConOsSerializer" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        [UseAsMockUp]
        public ProConOsSerializer(IProConOsEditorViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            this.viewModel = viewModel;
        }

        /// <summary>
        /// Reads the settings from a 'ProConOS.xml'. Elements of unknown settings are skipped, settings the
        /// document does not name keep their model value.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void ReadXmlFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var settings = this.GetSettings();
            using (var reader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit })
            {
                while (reader.Read())
                {
                    IValueData valueData;
                    if (reader.NodeType != XmlNodeType.Element || reader.Depth != 1 || !settings.TryGetValue(reader.Name, out valueData))
                    {
                        continue;
                    }

                    var value = reader.ReadElementContentAsString();
                    if (valueData != null)
                    {
                        valueData.TextValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the settings of the model as a 'ProConOS.xml'.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void WriteXmlToStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            using (var writer = new XmlTextWriter(stream, Encoding.UTF8) { Formatting = Formatting.Indented })
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(RootElementName);
                foreach (var setting in this.GetSettings())
                {
                    if (setting.Value != null)
                    {
                        writer.WriteElementString(setting.Key, setting.Value.TextValue ?? string.Empty);
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        private IDictionary<string, IValueData> GetSettings()
        {
            return new Dictionary<string, IValueData>
            {
                { "ProgramSize", this.viewModel.ProgramSize },
                { "RetainSize", this.viewModel.RetainSize },
                { "ProceedOnDriverNotAvailable", this.viewModel.ProceedOnDriverNotAvailable },
                { "WriteTsmOnStop", this.viewModel.WriteTsmOnStop },
                { "ReloadBootFileAtReconfig", this.viewModel.ReloadBootFileAtReconfig },
                { "RetainDeleteDataAfterLoading", this.viewModel.RetainDeleteDataAfterLoading },
                { "RetainWarmStartCheck", this.viewModel.RetainWarmStartCheck },
                { "RetainAutoArchive", this.viewModel.RetainAutoArchive },
                { "FileAccessRootPath", this.viewModel.FileAccessRootPath },
                { "SignalFileRead", this.viewModel.SignalFileRead },
                { "SignalFileConfName", this.viewModel.SignalFileConfName },
                { "SignalFileMachName", this.viewModel.SignalFileMachName },
                { "ExempTask", this.viewModel.ExempTask },
                { "ExempTaskMaxCpuLoad", this.viewModel.ExempTaskMaxCpuLoad },
                { "ProjectIncludeFirmwareLibraries", this.viewModel.ProjectIncludeFirmwareLibraries },
                { "ProjectIncludeUserLibraries", this.viewModel.ProjectIncludeUserLibraries },
                { "MPStandalone", this.viewModel.MPStandalone },
            };
        }
    }
}
