/*
 * A communication DTM that offers one device type per EtherCAT segment listed in a configuration
 * file next to its assembly. It exposes one configuration file: its name is chosen by the selected
 * segment and the FirmwareVersion variable, and its content is the raw ENI bytes of the generic
 * device DTM attached beneath it. The configuration and the segment are loaded lazily on first
 * access and cached in fields. The segment is found by matching segment names against the
 * DeviceDescription.Name that this DTM was created with.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.EtherCatEni.Configuration;
using BelneVel.Dtms.EtherCatEni.Resources;

namespace BelneVel.Dtms.EtherCatEni
{
    [DeveloperUseOnly]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("0489A16E-EAA6-49F4-94A8-401F471344E5")]
    [CommunicationChannel(typeof(EtherCatEniCommunicationChannel), "EtherCAT")]
    [Resources(typeof(EtherCatEniDtmResources))]
    public class EtherCatEniCommunicationDtm : CommunicationDtmBase
    {

        /// <summary>
        /// These are caches filled lazily by the Configuration and Segment properties; while they
        /// are null, the next access tries again.
        /// </summary>
        private ConfigurationRoot configuration;
        private EtherCatSegment segment;

        [DtmVariable]
        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                // Assigning an unchanged value does nothing. A real change is written between
                // WaitForParameterAccess and ReleaseParameterAccess(true), and it changes the name
                // that GetNameOfConfigurationFile reports.
                if (firmwareVersion != value)
                {
                    WaitForParameterAccess();
                    this.firmwareVersion = value;
                    ReleaseParameterAccess(true);
                }
            }
        }

        internal ConfigurationRoot Configuration
        {
            get
            {
                if (configuration==null)
                {
                    // The file is opened read-only from the directory of this assembly. If opening
                    // or parsing fails, the exception propagates and the field stays null, so the
                    // next access retries the load.
                    using (FileStream fs = new FileStream(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "BelneVel.Dtms.EtherCatEni.config"), FileMode.Open, FileAccess.Read))
                    {
                        this.configuration = SerializerHelper.Read<ConfigurationRoot>(fs);
                        fs.Close();
                    }
                }
                return configuration;
            }
        }
        private string firmwareVersion = "8.1.0";

        protected override IEnumerable<DeviceDescription> GetSupportedDevices()
        {
            List<DeviceDescription> devices = new List<DeviceDescription>();
            BusProtocol[] busProtocols = new BusProtocol[] { new BusProtocol(BusProtocols.EtherCAT, ChannelTypes.Supported) };

            // One description is made per segment, with Name set to the segment name; all of them
            // share the same bus protocol array and the assembly's date, company and version.
            foreach (var device in Configuration.Segments)
            {
                devices.Add(new DeviceDescription
                {
                    BusProtocols = busProtocols,
                    Date = base.AssemblyDate,
                    DeviceDescriptionFile = null,
                    DeviceIcon = DtmIconFactory.GetDtmIcon(busProtocols),
                    DeviceTypeId = 0,
                    DtmSpecificData = null,
                    ManufacturerId = 0,
                    Name = device.Name,
                    SubDeviceTypeId = 0,
                    Variants = null,
                    Vendor = base.AssemblyCompany,
                    Version = base.AssemblyVersion
                });
            }

            return new ReadOnlyCollection<DeviceDescription>(devices);
        }

        protected override int DetermineNumberOfConfigurationFiles()
        {
            // Only index 0 exists, and both of the methods below reject any other index with
            // ArgumentException.
            return 1;
        }

        protected override string GetNameOfConfigurationFile(int index)
        {
            if (index == 0)
            {
                // This depends on Segment being non-null, which means a segment name must equal
                // this DTM's DeviceDescription.Name.
                return Segment.GetConfigurationFile(FirmwareVersion);
            }
            throw new System.ArgumentException("index");
        }

        protected override byte[] GetContentOfConfigurationFile(int index)
        {
            if (index == 0)
            {
                // Only the first child of the first communication channel is inspected; the
                // channel's CanAdd allows an add only while the channel has no children.
                var children = CommunicationChannels[0].Children;
                if (children.Count > 0 && children[0] is GenericEtherCatEniDeviceDtm)
                {
                    // These are the bytes that GenericEtherCatEniDeviceDtm.Load copied from the
                    // ENI stream; an empty channel or another child type yields null.
                    return ((GenericEtherCatEniDeviceDtm)this.CommunicationChannels[0].Children[0]).EniFileContent;
                }
                return null;
            }
            throw new System.ArgumentException("index");
        }

        internal EtherCatSegment Segment 
        {
            get 
            {
                if (segment==null)
                {
                    // The first segment whose name matches wins if names repeat; with no match,
                    // segment stays null.
                    foreach (EtherCatSegment item in Configuration.Segments)
                    {
                        if (item.Name==DeviceDescription.Name)
                        {
                            this.segment = item;
                            break;
                        }
                    }
                }
                return segment; 
            }
        }
    }
}
