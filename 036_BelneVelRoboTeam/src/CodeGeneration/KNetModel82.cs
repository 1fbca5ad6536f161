using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel;
using BelneVel.RoboTeam.FileModel.KSS82;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    ///     Represents the typcial KNet format from the KRC Versions 8.2 - 8.3.0.
    /// </summary>
    public class KNetModel82 : IKnetModel
    {
        private readonly IXmlSerializer xmlSerializer;
        private KNet knet;
        private bool vlanActive;

        /// <summary>
        ///     Instantiates a new instance of the <see cref="KNetModel82"/> class.
        /// </summary>
        /// <param name="knet">
        ///     A instance of the KRC 8.2-8.3.0 KNet class.
        ///     This insatnce is manually configured or deserialized from an existing *.dat file.
        /// </param>
        /// <param name="xmlSerializer">Used to serialize the data model to an XML file.</param>
        /// <remarks>
        ///     Do not try to read an existing file with this class. Use <see cref="ISystemFileManager"/> instead.
        /// </remarks>
        public KNetModel82(KNet knet, IXmlSerializer xmlSerializer)
        {
            this.knet = knet;
            this.xmlSerializer = xmlSerializer;
            // Defaults are filled into the caller's instance in place, so the KNet passed in is
            // modified.
            CreateDefaultKNet(knet);
        }

        /// <inheritdoc />
        public object Knet
        {
            get { return knet; }
        }

        /// <inheritdoc />
        public bool VLanActive
        {
            get { return vlanActive; }
            set { vlanActive = value; }
        }

        /// <inheritdoc />
        /// <remarks>
        ///     Has to be synchronized with the current KMRSysShare.
        /// </remarks>
        [System.Obsolete]
        public void AddController(IDeviceController controller,
                                  string realTimeIp,
                                  string nonRealTimeIp,
                                  bool isLocalHost = false)
        {
            // This overload takes the host name from DisplayName, while the other uses
            // DeviceDescription.Name, so the same controller can produce different entries.
            AddControllerInternal(controller.DisplayName, realTimeIp, nonRealTimeIp, isLocalHost);
        }

        /// <inheritdoc />
        /// <remarks>
        ///     Has to be synchronized with the current KMRSysShare.
        /// </remarks>
        public void AddController(Controller controller, bool isLocalHost = false)
        {
            AddControllerInternal(controller.DeviceDescription.Name,
                                  controller.NetworkConfiguration.RealTimeAddress,
                                  controller.NetworkConfiguration.NonRealTimeAddress,
                                  isLocalHost);
        }

        /// <inheritdoc />
        public string GetLocalNonRealTimeAddress()
        {
            // If local-host entries were added more than once, the first SYS_NRT entry wins.
            // Returns empty when there is none.
            KNetHost host = (this.knet.HostTable ?? new KNetHost[0]).FirstOrDefault(h => h.Name == "SYS_NRT");
            if (host == null)
            {
                return string.Empty;
            }

            return host.IpAddress;
        }

        /// <inheritdoc />
        public string GetLocalRealTimeAddress()
        {
            KNetHost host = (this.knet.HostTable ?? new KNetHost[0]).FirstOrDefault(h => h.Name == "SYS_RT");
            if (host == null)
            {
                return string.Empty;
            }

            return host.IpAddress;
        }

        /// <inheritdoc />
        public void WriteToFile(string path)
        {
            xmlSerializer.WriteFile(path, knet);
        }

        /// <inheritdoc />
        public void Read(Stream stream)
        {
            if (stream == null)
            {
                throw new System.ArgumentNullException(nameof(stream));
            }

            // Replaces the held instance without applying defaults. Version and HostTable stay as
            // read, and a reference obtained earlier from Knet keeps the old object.
            var serializer = new XmlSerializer(typeof(KNet));
            knet = serializer.Deserialize(stream) as KNet;
        }

        private static void CreateDefaultKNet(KNet knet)
        {
            // The whole Version is replaced, so an existing Label or Schema is discarded whenever
            // Info.Version is missing.
            if (knet.Version == null || knet.Version.Info.Version == null)
            {
                knet.Version = new Version();
                knet.Version.Label = string.Empty;
                knet.Version.Info = new Info {Version = "KRC V8.2"};
                knet.Version.Schema = new Schema { Version = "100" };
            }

            if (knet.HostTable == null)
            {
                // An empty array keeps the LINQ lookups and the list copy from failing on null.
                knet.HostTable = new KNetHost[0];
            }
        }

        /// <summary>
        /// Rebuilds the array on each call. Existing entries are kept and new ones are appended
        /// with no duplicate check. Example: empty table, isLocalHost and VLAN on gives SYS_RT,
        /// SYS_NRT, then the name entry.
        /// </summary>
        private void AddControllerInternal(string name, string realTimeIp, string nonRealTimeIp, bool isLocalHost)
        {
            // Read applies no defaults, so the table can be null here.
            if (knet.HostTable == null)
            {
                knet.HostTable = new KNetHost[0];
            }

            var hosts = new List<KNetHost>(knet.HostTable);
            if (isLocalHost)
            {
                var localHostRealTime = new KNetHost {Name = "SYS_RT", IpAddress = realTimeIp};
                var localHostNonRealTime = new KNetHost { Name = "SYS_NRT", IpAddress = nonRealTimeIp };

                hosts.Add(localHostRealTime);
                hosts.Add(localHostNonRealTime);
            }

            // vlanActive is read at add time. Switching VLanActive on later adds no entries for
            // controllers that were already added. The named entry uses the real-time address.
            if(vlanActive)
            {
                hosts.Add(new KNetHost {Name = name, IpAddress = realTimeIp});
            }
            
            knet.HostTable = hosts.ToArray();
        }
    }
}
