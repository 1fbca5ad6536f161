// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using EcCore;

namespace EcEniEngine
{
    /// <summary>An ENI (EtherCAT network information) file read or written by the engine.</summary>
    public partial class EcEniFile
    {
        private readonly IErrorHandler errorHandler;

        /// <summary>An ENI file whose errors go to the given handler.</summary>
        public EcEniFile(IErrorHandler errorHandler, object ioManager)
        {
            this.errorHandler = errorHandler;
        }

        /// <summary>Receives the errors found while an ENI file is read or written.</summary>
        public partial interface IErrorHandler
        {
            /// <summary>A notification of the ENI engine.</summary>
            void HandleEniEngineNotification(EcEniEngineCode code, params object[] args);
        }

        /// <summary>
        /// Writes the ENI of a device: the master, each slave with its identity, address, process
        /// data (send/receive ranges and the assigned PDOs with their entries) and the process image
        /// with one variable per PDO entry.
        /// </summary>
        public byte[] Write(EcDevice device)
        {
            device.UpdateProcessImage();

            var config = new XElement("Config", new XElement("Master", new XElement("Info", new XElement("Name", device.Name))));
            ushort autoIncAddr = 0;
            foreach (var slave in device.Slaves)
            {
                config.Add(WriteSlave(slave, autoIncAddr));
                autoIncAddr--;
            }

            config.Add(new XElement(
                "ProcessImage",
                WriteImage("Inputs", device, true, device.InputByteSize),
                WriteImage("Outputs", device, false, device.OutputByteSize)));

            var document = new XDocument(new XDeclaration("1.0", "utf-8", null), new XElement("EtherCATConfig", config));
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    document.Save(writer);
                }

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads an ENI into a new device: its slaves with identity, address and assigned PDOs.
        /// </summary>
        public EcDevice Read(byte[] eni)
        {
            XDocument document;
            using (var stream = new MemoryStream(eni))
            {
                document = XDocument.Load(stream);
            }

            var config = document.Root?.Element("Config") ?? throw new InvalidDataException("The ENI holds no Config element.");
            var device = new EcDevice { Name = (string)config.Element("Master")?.Element("Info")?.Element("Name") ?? "Master" };
            foreach (var slaveElement in config.Elements("Slave"))
            {
                var info = slaveElement.Element("Info");
                var slave = device.AddSlave(
                    (string)info?.Element("Name"),
                    ParseNumber((string)info?.Element("VendorId")),
                    ParseNumber((string)info?.Element("ProductCode")),
                    ParseNumber((string)info?.Element("RevisionNo")));
                slave.Address = ParseNumber((string)info?.Element("PhysAddr"));

                var processData = slaveElement.Element("ProcessData");
                if (processData != null)
                {
                    ReadPdos(slave, processData, "RxPdo", true);
                    ReadPdos(slave, processData, "TxPdo", false);
                }
            }

            device.UpdateProcessImage();
            return device;
        }

        private static XElement WriteSlave(EcSlave slave, ushort autoIncAddr)
        {
            var variables = slave.VariablesData;
            var inputBits = (uint)variables.Variables.Where(v => v.IsInput).Sum(v => v.Size);
            var outputBits = (uint)variables.Variables.Where(v => !v.IsInput).Sum(v => v.Size);

            var processData = new XElement("ProcessData");
            if (outputBits > 0)
            {
                processData.Add(new XElement("Send", new XElement("BitStart", variables.OutputImageOffset), new XElement("BitLength", outputBits)));
            }

            if (inputBits > 0)
            {
                processData.Add(new XElement("Recv", new XElement("BitStart", variables.InputImageOffset), new XElement("BitLength", inputBits)));
            }

            foreach (var pdo in slave.PdosData.OutputPdos.Concat(slave.PdosData.InputPdos))
            {
                var pdoElement = new XElement(pdo.IsOutput ? "RxPdo" : "TxPdo");
                if (pdo.Fixed)
                {
                    pdoElement.Add(new XAttribute("Fixed", "true"));
                }

                if (pdo.Mandatory == true)
                {
                    pdoElement.Add(new XAttribute("Mandatory", "true"));
                }

                if (pdo.Sm != null)
                {
                    pdoElement.Add(new XAttribute("Sm", pdo.Sm.Value));
                }

                pdoElement.Add(new XElement("Index", Hex(pdo.Index)), new XElement("Name", pdo.Name));
                foreach (var excluded in pdo.Excluded)
                {
                    pdoElement.Add(new XElement("Exclude", Hex(excluded)));
                }

                foreach (var entry in pdo.PdoEntries)
                {
                    var entryElement = new XElement("Entry", new XElement("Index", Hex(entry.Index)));
                    if (entry.Index != 0)
                    {
                        entryElement.Add(new XElement("SubIndex", entry.Subindex ?? 0));
                    }

                    entryElement.Add(new XElement("BitLen", entry.BitLen));
                    if (entry.Name != null)
                    {
                        entryElement.Add(new XElement("Name", entry.Name));
                    }

                    if (entry.Comment != null)
                    {
                        entryElement.Add(new XElement("Comment", entry.Comment));
                    }

                    if (entry.Datatype != null)
                    {
                        entryElement.Add(new XElement("DataType", entry.Datatype));
                    }

                    pdoElement.Add(entryElement);
                }

                processData.Add(pdoElement);
            }

            return new XElement(
                "Slave",
                new XElement(
                    "Info",
                    new XElement("Name", slave.Name),
                    new XElement("PhysAddr", slave.Address),
                    new XElement("AutoIncAddr", autoIncAddr),
                    new XElement("VendorId", slave.VendorId),
                    new XElement("ProductCode", slave.ProductCode),
                    new XElement("RevisionNo", slave.RevisionNo)),
                processData);
        }

        private static XElement WriteImage(string name, EcDevice device, bool inputs, uint byteSize)
        {
            var image = new XElement(name, new XElement("ByteSize", byteSize));
            foreach (var slave in device.Slaves)
            {
                foreach (var variable in slave.VariablesData.Variables.Where(v => v.IsInput == inputs && !v.IsAlignmentEntry))
                {
                    image.Add(new XElement(
                        "Variable",
                        new XElement("Name", slave.Name + "." + variable.FullName),
                        new XElement("DataType", variable.DataType ?? string.Empty),
                        new XElement("BitSize", variable.Size),
                        new XElement("BitOffs", EcSlaveCfgVariables.CalcAbsoluteBitOffsetOfVariable(variable))));
                }
            }

            return image;
        }

        private static void ReadPdos(EcSlave slave, XElement processData, string elementName, bool isOutput)
        {
            var pdos = processData.Elements(elementName).Select(pdoElement =>
            {
                var pdo = new EcSlaveCfgPdo.Pdo
                {
                    Index = ParseNumber((string)pdoElement.Element("Index")),
                    Name = (string)pdoElement.Element("Name"),
                    IsOutput = isOutput,
                    Fixed = (bool?)pdoElement.Attribute("Fixed") ?? false,
                    Mandatory = (bool?)pdoElement.Attribute("Mandatory"),
                    Sm = pdoElement.Attribute("Sm") == null ? (uint?)null : ParseNumber((string)pdoElement.Attribute("Sm")),
                };
                pdo.Excluded.AddRange(pdoElement.Elements("Exclude").Select(e => ParseNumber((string)e)));
                pdo.PdoEntries.AddRange(pdoElement.Elements("Entry").Select(e => new EcSlaveCfgPdo.PdoEntry
                {
                    Index = ParseNumber((string)e.Element("Index")),
                    Subindex = e.Element("SubIndex") == null ? (byte?)null : (byte)ParseNumber((string)e.Element("SubIndex")),
                    BitLen = ParseNumber((string)e.Element("BitLen")),
                    Name = (string)e.Element("Name"),
                    Comment = (string)e.Element("Comment"),
                    Datatype = (string)e.Element("DataType"),
                }));
                pdo.BitLen = (uint)pdo.PdoEntries.Sum(e => e.BitLen);
                return pdo;
            }).ToList();

            slave.PdosData.WritePdos(pdos, false);
        }

        private static string Hex(uint value)
        {
            return "#x" + value.ToString("x4", CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a number of the ENI: decimal or hexadecimal written as #x....</summary>
        private static uint ParseNumber(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            text = text.Trim();
            if (text.StartsWith("#x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            // AutoIncAddr and the like may be written negative.
            return unchecked((uint)long.Parse(text, CultureInfo.InvariantCulture));
        }
    }
}
