/*
 * Wraps a KSS 8.3 KNet document. The constructor fills in a default version header, an empty host
 * table and a VLAN section when they are missing, after which controllers are appended as host
 * entries. The host marked local supplies the local addresses. WriteToFile hands the document to
 * the injected serializer, while Read replaces the document with one deserialized from a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.FileModel.KSS83;
using BelneVel.RoboTeam.Interfaces;
using KnetVersion = BelneVel.RoboTeam.FileModel.KSS83.Version;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class KNetModel83 : IKnetModel
    {
        private KNet knet;
        private readonly IXmlSerializer xmlSerializer;

        public KNetModel83(KNet knet, IXmlSerializer xmlSerializer)
        {
            this.knet = knet;
            this.xmlSerializer = xmlSerializer;
            // Runs in the constructor so that later members can rely on HostTable and RoboTeamVLAN
            // being set.
            CreateDefaultKNet();
        }

        public object Knet
        {
            get { return knet; }
        }

        public bool VLanActive
        {
            get
            {
                // Checked again because Read can replace the document with one that has no VLAN
                // section. Note that even the getter creates the section as a side effect.
                if (knet.RoboTeamVLAN == null)
                {
                    knet.RoboTeamVLAN = new KNetRoboTeamVLAN();
                }

                return knet.RoboTeamVLAN.isActive;
            }
            set
            {
                if (knet.RoboTeamVLAN == null)
                {
                    knet.RoboTeamVLAN = new KNetRoboTeamVLAN();
                }

                knet.RoboTeamVLAN.isActive = value;
            }
        }

        public void AddController(Atoms.Device.IDeviceController controller, string realTimeIp, string nonRealTimeIp, bool isLocalHost = false)
        {
            AddControllerInternal(controller.DisplayName, realTimeIp, nonRealTimeIp, isLocalHost);
        }

        public void AddController(Controller controller, bool isLocalHost = false)
        {
            AddControllerInternal(controller.DeviceDescription.Name, controller.NetworkConfiguration.RealTimeAddress, controller.NetworkConfiguration.NonRealTimeAddress, isLocalHost);
        }

        /// <summary>
        /// The host array is copied into a list and rebuilt, so each call allocates a new array.
        /// Names are not checked for duplicates, so adding the same controller twice gives two
        /// entries.
        /// </summary>
        public void AddControllerInternal(string name, string realTimeIp, string nonRealTimeIp, bool isLocalHost = false)
        {
            if (knet.HostTable == null)
            {
                knet.HostTable = new Host[0];
            }

            var hosts = new List<Host>(knet.HostTable);
            var host = new Host();
            host.Name = name;
            host.NonRealtimeIp = nonRealTimeIp;
            host.RealtimeIp = realTimeIp;
            host.isLocalHost = isLocalHost;
            hosts.Add(host);

            knet.HostTable = hosts.ToArray();
        }

        public string GetLocalNonRealTimeAddress()
        {
            // If several hosts are marked local, the first one wins; if none is, an empty string
            // is returned.
            var host = (knet.HostTable ?? new Host[0]).FirstOrDefault(h => h.isLocalHost);
            if (host == null)
            {
                return string.Empty;
            }
            return host.NonRealtimeIp;
        }

        public string GetLocalRealTimeAddress()
        {
            var host = (knet.HostTable ?? new Host[0]).FirstOrDefault(h => h.isLocalHost);
            if (host == null)
            {
                return string.Empty;
            }

            return host.RealtimeIp;
        }

        public void WriteToFile(string path)
        {
            xmlSerializer.WriteFile(path, knet);
        }

        public void Read(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // This local XmlSerializer shadows the injected field, so reading uses
            // System.Xml.Serialization directly while writing goes through IXmlSerializer.
            // Defaults from CreateDefaultKNet are not reapplied after reading.
            var xmlSerializer = new XmlSerializer(typeof(KNet));
            knet = xmlSerializer.Deserialize(stream) as KNet;
        }

        private void CreateDefaultKNet()
        {
            // A header that has a version but no info text is replaced whole, label and schema
            // included.
            if (knet.Version == null || knet.Version.Info.Version == null)
            {
                knet.Version = new KnetVersion();
                knet.Version.Label = string.Empty;
                knet.Version.Info = new Info { Version = "KRC V8.3" };
                knet.Version.Schema = new Schema { Version = "200" };
            }

            if (knet.HostTable == null)
            {
                knet.HostTable = new Host[0];
            }

            if (knet.RoboTeamVLAN == null)
            {
                knet.RoboTeamVLAN = new KNetRoboTeamVLAN();
            }
        }
    }
}
