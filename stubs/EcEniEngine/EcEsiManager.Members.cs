// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using EcCore;

namespace EcEniEngine
{
    /// <summary>
    /// The ESI catalogue of the engine: reads ESI files (EtherCATInfo) from the ESI folder or a stream and
    /// keeps their vendors and devices. The devices read are known engine wide, so slaves of their identity
    /// get their ENI description (ports from the physics, features) from here.
    /// </summary>
    public partial class EcEsiManager
    {
        private static readonly List<Device> KnownDevices = new List<Device>();

        private readonly EcEniEngineCore engine;
        private readonly List<EsiFileInfo> files = new List<EsiFileInfo>();
        private readonly List<Vendor> vendors = new List<Vendor>();
        private readonly List<Device> devices = new List<Device>();
        private string cacheSignature;

        private EcEsiManager(EcEniEngineCore engine)
        {
            this.engine = engine;
        }

        /// <summary>The ESI catalogue of an engine.</summary>
        public static EcEsiManager Create(EcEniEngineCore engine)
        {
            return new EcEsiManager(engine);
        }

        /// <summary>The ESI device of an identity read by any catalogue; null when none has it.</summary>
        public static Device FindCachedDevice(uint vendorId, uint productCode, uint revisionNo)
        {
            lock (KnownDevices)
            {
                return KnownDevices.LastOrDefault(d => d.VendorId == vendorId && d.ProductCode == productCode && d.RevisionNo == revisionNo);
            }
        }

        /// <summary>Loads the cache file; false when there is none (the cache holds the ESI folder's file names).</summary>
        public bool LoadCache(string languageTag, bool validate)
        {
            using (var stream = this.engine?.FileIo?.GetReadEsiCacheStream())
            {
                if (stream == null)
                {
                    return false;
                }

                this.cacheSignature = new StreamReader(stream).ReadToEnd();
            }

            this.ReadEsiFolder();
            return true;
        }

        /// <summary>True when the ESI folder's files differ from the cache's; null when there is no cache.</summary>
        public bool? WasCacheChanged(string languageTag)
        {
            if (this.cacheSignature == null)
            {
                return null;
            }

            return this.cacheSignature != this.FolderSignature();
        }

        /// <summary>Reads every ESI file of the ESI folder and writes the cache file.</summary>
        public void BuildCache(string languageTag, EcEsiManagerEsiReferenceHandler handler)
        {
            this.files.Clear();
            this.vendors.Clear();
            this.devices.Clear();
            this.ReadEsiFolder(handler);
            this.cacheSignature = this.FolderSignature();
            using (var stream = this.engine?.FileIo?.GetWriteEsiCacheStream())
            {
                if (stream != null)
                {
                    var writer = new StreamWriter(stream);
                    writer.Write(this.cacheSignature);
                    writer.Flush();
                }
            }
        }

        /// <summary>Reads one ESI file; null (and the handler told) when it is no valid ESI file.</summary>
        public EsiFileInfo ParseEsiFile(Stream stream, string path, string languageTag, EcEsiManagerEsiReferenceHandler handler, bool addToCache, object reserved1, object reserved2)
        {
            XDocument doc;
            try
            {
                doc = XDocument.Load(stream, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                handler?.OnInvalidEsiFound(path, ex.LineNumber, ex.LinePosition, ex.Message);
                return null;
            }

            var root = doc.Root;
            var vendorElement = root?.Element("Vendor");
            if (root == null || root.Name.LocalName != "EtherCATInfo" || vendorElement == null)
            {
                handler?.OnInvalidEsiFound(path, 1, 1, "No EtherCATInfo with a Vendor.");
                return null;
            }

            var info = new EsiFileInfo { Id = (uint)(this.files.Count + 1), Path = path, FileName = System.IO.Path.GetFileName(path) };
            var vendor = new Vendor
            {
                Id = ParseHex((string)vendorElement.Element("Id")),
                Name = (string)vendorElement.Element("Name") ?? string.Empty,
                ImageData = ParseBytes((string)vendorElement.Element("ImageData16x14")),
            };
            info.EsiFile.Vendor = vendor;
            foreach (var reference in root.Elements("InfoReference"))
            {
                info.EsiFile.References.Add(reference.Value);
                handler?.OnEsiReferenceFound(path, reference.Value);
            }

            foreach (var element in root.Descendants("Device").Where(d => d.Element("Type") != null))
            {
                var type = element.Element("Type");
                var typeName = type.Value;

                // A device must name its product code and revision: without them it is reported and left out.
                if (type.Attribute("ProductCode") == null || type.Attribute("RevisionNo") == null)
                {
                    handler?.OnInvalidDeviceFound(path, vendor.Id, ParseHex((string)type.Attribute("ProductCode")), ParseHex((string)type.Attribute("RevisionNo")), typeName, "ProductCode or RevisionNo missing");
                    continue;
                }

                var productCode = ParseHex((string)type.Attribute("ProductCode"));
                var revisionNo = ParseHex((string)type.Attribute("RevisionNo"));
                var twin = info.EsiFile.Devices.FirstOrDefault(d => d.ProductCode == productCode && d.RevisionNo == revisionNo);
                if (twin != null)
                {
                    handler?.OnDuplicateDeviceFound(path, path, vendor.Id, productCode, revisionNo, twin.Type, typeName);
                    continue;
                }

                var device = new Device
                {
                    FileId = info.Id,
                    VendorId = vendor.Id,
                    ProductCode = ParseHex((string)type.Attribute("ProductCode")),
                    RevisionNo = ParseHex((string)type.Attribute("RevisionNo")),
                    Type = type.Value,
                    Name = (string)element.Element("Name") ?? type.Value,
                    Physics = (string)element.Attribute("Physics") ?? "YY",
                    ImageData = ParseBytes((string)element.Element("ImageData16x14")),
                    VendorSpecific = ToXmlNode(element.Element("VendorSpecific")),
                };
                device.Description = device.Name;
                var mailbox = element.Element("Mailbox");
                var coe = mailbox?.Element("CoE");
                if (coe != null)
                {
                    device.Features.Add(EcEniSlave.EFeature.Coe);
                    device.Features.Add(EcEniSlave.EFeature.Od);
                    if ((string)coe.Attribute("SdoInfo") == "1" || (string)coe.Attribute("SdoInfo") == "true")
                    {
                        device.Features.Add(EcEniSlave.EFeature.SdoInfo);
                    }

                    if ((string)coe.Attribute("CompleteAccess") == "1" || (string)coe.Attribute("CompleteAccess") == "true")
                    {
                        device.Features.Add(EcEniSlave.EFeature.CoeCompleteAccess);
                    }
                }

                if (mailbox?.Element("FoE") != null)
                {
                    device.Features.Add(EcEniSlave.EFeature.Foe);
                }

                if (mailbox?.Element("AoE") != null)
                {
                    device.Features.Add(EcEniSlave.EFeature.Aoe);
                }

                if (element.Element("Dc") != null)
                {
                    device.Features.Add(EcEniSlave.EFeature.Dc);
                }

                if (element.Element("Slots") != null || element.Element("Modules") != null)
                {
                    device.Features.Add(EcEniSlave.EFeature.Mdp);
                }

                info.EsiFile.Devices.Add(device);
            }

            if (addToCache || this.files.All(f => f.Path != path))
            {
                this.files.RemoveAll(f => f.Path == path);
                this.files.Add(info);
                if (this.vendors.All(v => v.Id != vendor.Id))
                {
                    this.vendors.Add(vendor);
                }

                this.devices.RemoveAll(d => info.EsiFile.Devices.Any(n => n.VendorId == d.VendorId && n.ProductCode == d.ProductCode && n.RevisionNo == d.RevisionNo));
                this.devices.AddRange(info.EsiFile.Devices);
            }

            lock (KnownDevices)
            {
                KnownDevices.RemoveAll(d => info.EsiFile.Devices.Any(n => n.VendorId == d.VendorId && n.ProductCode == d.ProductCode && n.RevisionNo == d.RevisionNo));
                KnownDevices.AddRange(info.EsiFile.Devices);
            }

            return info;
        }

        /// <summary>The vendors read: all for null, else those of the id.</summary>
        public Vendor[] GetAllVendors(uint? vendorId)
        {
            return this.vendors.Where(v => vendorId == null || v.Id == vendorId).ToArray();
        }

        /// <summary>The device of an identity; null when none was read.</summary>
        public Device GetDevice(uint vendorId, uint productCode, uint revisionNo)
        {
            return this.devices.LastOrDefault(d => d.VendorId == vendorId && d.ProductCode == productCode && d.RevisionNo == revisionNo);
        }

        /// <summary>The file name of a file id; null for an unknown id.</summary>
        public string FindEsiFileNameByFileId(uint fileId)
        {
            return this.files.FirstOrDefault(f => f.Id == fileId)?.FileName;
        }

        /// <summary>The files referenced (InfoReference) by a file.</summary>
        public IEnumerable<string> GetReferencesByFile(string fileName, bool recursive)
        {
            return this.files.Where(f => string.Equals(f.FileName, fileName, StringComparison.OrdinalIgnoreCase)).SelectMany(f => f.EsiFile.References).ToList();
        }

        /// <summary>The files of a vendor; all files for uint.MaxValue.</summary>
        public EsiFileInfo[] GetEsiFilesByVendorId(uint vendorId)
        {
            return this.files.Where(f => vendorId == uint.MaxValue || f.EsiFile.Vendor.Id == vendorId).ToArray();
        }

        /// <summary>The devices of a file.</summary>
        public Device[] GetDevicesByEsiFile(uint fileId)
        {
            return this.files.FirstOrDefault(f => f.Id == fileId)?.EsiFile.Devices.ToArray() ?? new Device[0];
        }

        internal static uint ParseHex(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return 0;
            }

            text = text.Trim();
            if (text.StartsWith("#x", StringComparison.OrdinalIgnoreCase) || text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return unchecked((uint)long.Parse(text, CultureInfo.InvariantCulture));
        }

        private static byte[] ParseBytes(string hex)
        {
            return string.IsNullOrWhiteSpace(hex) ? null : hex.ConvertStringToByteArray();
        }

        private static XmlNode ToXmlNode(XElement element)
        {
            if (element == null)
            {
                return null;
            }

            var doc = new XmlDocument();
            doc.LoadXml(element.ToString());
            return doc.DocumentElement;
        }

        private void ReadEsiFolder(EcEsiManagerEsiReferenceHandler handler = null)
        {
            var io = this.engine?.FileIo;
            if (io == null)
            {
                return;
            }

            foreach (var name in io.GetEsiSet().OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                using (var stream = io.GetReadEsiStream(name))
                {
                    this.ParseEsiFile(stream, name, "1033", handler, true, null, null);
                }
            }
        }

        private string FolderSignature()
        {
            var io = this.engine?.FileIo;
            return io == null ? string.Empty : string.Join("|", io.GetEsiSet().OrderBy(n => n, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>A vendor of ESI files.</summary>
        public class Vendor
        {
            /// <summary>The vendor id.</summary>
            public uint Id { get; set; }

            /// <summary>The vendor's name.</summary>
            public string Name { get; set; }

            /// <summary>The vendor's 16x14 image (BMP bytes); null when none.</summary>
            public byte[] ImageData { get; set; }
        }

        /// <summary>A device of an ESI file.</summary>
        public class Device
        {
            /// <summary>The file it was read from.</summary>
            public uint FileId { get; set; }

            /// <summary>The vendor id.</summary>
            public uint VendorId { get; set; }

            /// <summary>The product code.</summary>
            public uint ProductCode { get; set; }

            /// <summary>The revision number.</summary>
            public uint RevisionNo { get; set; }

            /// <summary>The type text.</summary>
            public string Type { get; set; }

            /// <summary>The name.</summary>
            public string Name { get; set; }

            /// <summary>The description shown (the name).</summary>
            public string Description { get; set; }

            /// <summary>The port physics (e.g. "YY", "KK").</summary>
            public string Physics { get; set; }

            /// <summary>The 16x14 image; null when none.</summary>
            public byte[] ImageData { get; set; }

            /// <summary>The VendorSpecific element; null when none.</summary>
            public XmlNode VendorSpecific { get; set; }

            /// <summary>The features the device describes.</summary>
            public HashSet<EcEniSlave.EFeature> Features { get; } = new HashSet<EcEniSlave.EFeature>();

            /// <summary>The ENI description of a slave of this device.</summary>
            public EcEniSlave ToEniSlave()
            {
                var slave = new EcEniSlave(this.VendorId, this.ProductCode, this.RevisionNo, this.Physics)
                {
                    Name = this.Name,
                    IsEsiInfoValid = true,
                    VendorSpecific = this.VendorSpecific,
                };
                slave.Features.UnionWith(this.Features);
                return slave;
            }
        }

        /// <summary>A file of the catalogue.</summary>
        public class EsiFileInfo
        {
            /// <summary>The file id.</summary>
            public uint Id { get; set; }

            /// <summary>The path it was read from.</summary>
            public string Path { get; set; }

            /// <summary>The file's name.</summary>
            public string FileName { get; set; }

            /// <summary>Its content.</summary>
            public EsiFileContent EsiFile { get; } = new EsiFileContent();
        }

        /// <summary>The content of an ESI file.</summary>
        public class EsiFileContent
        {
            /// <summary>The vendor.</summary>
            public Vendor Vendor { get; set; }

            /// <summary>The devices.</summary>
            public List<Device> Devices { get; } = new List<Device>();

            /// <summary>The files referenced.</summary>
            public List<string> References { get; } = new List<string>();
        }
    }
}
