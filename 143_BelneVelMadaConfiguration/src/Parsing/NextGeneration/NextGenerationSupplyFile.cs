using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using Landalia.MachineConfig.Files.SupplyFile;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{

    /// <summary>
    /// Supply-file model. Info and Modes wrap child elements of the loaded root, while Type,
    /// BallastPower, PrimaryVoltage and ClockingVoltage are plain values filled in once by
    /// Initialize.
    /// </summary>
    internal class NextGenerationSupplyFile : XmlMadaFile, ISupplyFile
    {
        private readonly XElement element;

        private Info info;
        private SupplyModes modes;

        public NextGenerationSupplyFile(string path, IMadaFileLoader loader) : base(path, loader)
        {
            // Must be set before Initialize, because the lazy Info getter reads from this element.
            element = Document.Root;
            Initialize();
        }

        /// <summary>
        /// This constructor sets element and the derived values from the loaded stream document.
        /// </summary>
        public NextGenerationSupplyFile(string path, Stream stream, IMadaFileLoader loader) : base(path, stream, loader)
        {
            element = Document.Root;
            Initialize();
        }

        /// <summary>
        /// Used only by the static Read path. It builds a fresh Supply root with the header
        /// comments of the source, and leaves element null, so Info and Modes have to be assigned
        /// by Read.
        /// </summary>
        private NextGenerationSupplyFile([NotNull] XElement xmlElement)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException(nameof(xmlElement));
            }

            // Wrapping the parsed element in its own document lets its sibling nodes be reached
            // through ElementsAfterSelf.
            var content = new XDocument(xmlElement);
            var root = this.CreateRootElement("Supply", @"Config:\User\Common\Supply\", "Supply.xsd");

            // Add comments to document
            var headerComments = SupplyFile.GetFileHeader(xmlElement);
            // The header comments are only added when there are any, which keeps an empty root
            // free of blank content.
            if (headerComments.Any())
            {
                root.Add(headerComments);
            }

            Document = new XDocument(root);

            content.ElementsAfterSelf().ForEach(e => Document.Add(e));
        }

        public int BallastPower { get; set; }
        public string ClockingVoltage { get; set; }
        public int PrimaryVoltage { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Passes through CreateDocument first, so the bytes reflect the current Info and Modes
        /// elements and not the document as it was loaded.
        /// </summary>
        public byte[] GetData()
        {
            var document = CreateDocument();
            var result = document.Root.ToByteArray(encoding: null);
            return result;
        }

        public Info Info
        {
            get
            {
                // Lazy lookup only works when element was set. Info values assigned by Read are
                // kept because info is no longer null.
                if (info == null && element != null)
                {
                    var infoElement = element.Element("Info");
                    if (infoElement != null)
                    {
                        info = new Info(infoElement);
                    }
                }
                return info;
            }
            private set => info = value;
        }


        public SupplyModes Modes
        {
            get
            {
                // Looks for a "Modes" child, while Read looks for "SupplyModes"; which name is
                // found depends on the path the object was built by.
                if (modes == null && element != null)
                {
                    var modesElement = element.Element("Modes");
                    if (modesElement != null)
                    {
                        modes = new SupplyModes(modesElement);
                    }
                }
                return modes;
            }
            private set => modes = value;
        }

        public override XDocument CreateDocument()
        {
            // All root children are replaced with Info followed by Modes. Both must be non-null
            // here, or the call throws a NullReferenceException.
            if (Document.Root != null)
            {
                Document.Root.Elements().Remove();
                Document.Root.Add(Info.ToXElement(), Modes.ToXElement());
            }

            return Document;
        }

        /// <summary>
        /// Instantiates a new <see cref="NextGenerationSupplyFile"/> from an existing document.
        /// </summary>
        /// <param name="content">
        ///     The xml content ein plain text.
        /// </param>
        /// <param name="firmwareVersion">
        ///     The <see cref="Version"/> of the krc firmware eg. 8.4.3
        /// </param>
        /// <param name="fileName">
        ///     The name of the file.
        /// </param>
        /// <returns>
        ///     An instance of <see cref="NextGenerationSupplyFile"/>.
        /// </returns>
        internal static NextGenerationSupplyFile Read(string content, Version firmwareVersion, string fileName)
        {
            return Read(XElement.Parse(content), firmwareVersion, fileName);
        }

        /// <summary>
        /// Instantiates a new <see cref="NextGenerationSupplyFile"/> from an existing document.
        /// </summary>
        /// <param name="stream">
        ///     The <see cref="Stream"/> of the xml content.
        /// </param>
        /// <param name="firmwareVersion">
        ///     The <see cref="Version"/> of the krc firmware eg. 8.4.3
        /// </param>
        /// <param name="fileName">
        ///     The name of the file.
        /// </param>
        /// <returns>
        ///     An instance of <see cref="NextGenerationSupplyFile"/>.
        /// </returns>
        internal static NextGenerationSupplyFile Read(Stream stream, Version firmwareVersion, string fileName)
        {
            return Read(XElement.Load(stream), firmwareVersion, fileName);
        }

        /// <summary>
        ///     Instantiates a new <see cref="NextGenerationSupplyFile"/> from an existing document.
        /// </summary>
        /// <param name="xmlElement">
        ///     The content of the file as <see cref="XElement"/>.
        /// </param>
        /// <param name="firmwareVersion">
        ///     The <see cref="Version"/> of the krc firmware eg. 8.4.3
        /// </param>
        /// <param name="fileName">
        ///     The name of the file.
        /// </param>
        /// <returns>
        ///     An instance of <see cref="NextGenerationSupplyFile"/>.
        /// </returns>
        private static NextGenerationSupplyFile Read(XElement xmlElement, Version firmwareVersion, string fileName)
        {
            // FileName and KrcVersion are set through the object initializer, after the private
            // constructor has run.
            var supplyFile = new NextGenerationSupplyFile(xmlElement)
            {
                FileName = fileName,
                KrcVersion = firmwareVersion
            };
            var infoElement = xmlElement.Element("Info");
            if (infoElement != null)
            {
                supplyFile.Info = new Info(infoElement);
            }

            var modesElement = xmlElement.Element("SupplyModes");
            if (modesElement != null)
            {
                supplyFile.Modes = new SupplyModes(modesElement);
            }

            return supplyFile;
        }

        /// <summary>
        /// Values in the Info element take priority over values parsed from the file name. The file
        /// name supplies the clocking voltage in both cases, and in the Info case only when the
        /// name carries one.
        /// </summary>
        private void Initialize()
        {
            if (Info != null)
            {
                Type = Info.Device;
                BallastPower = Info.BallastPower;
                PrimaryVoltage = Info.PrimaryVoltage;
                if (SupplyFileNameParser.HasClockingVoltage(FileName))
                {
                    ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(FileName);
                }
            }
            else
            {
                // Without an Info element every value is taken from the file name, so that name
                // must follow the format SupplyFileNameParser expects.
                Type = SupplyFileNameParser.GetSupplyType(FileName);
                BallastPower = SupplyFileNameParser.GetBallastResistorPackPower(FileName);
                PrimaryVoltage = SupplyFileNameParser.GetSupplyVoltage(FileName);
                ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(FileName);
            }
        }
    }
}
