/*
 * Builds plain info objects that describe a container project's DTM tree, and offers lookups by
 * name on them. GetCommunicationDtms walks the project's top-level children and turns each one
 * into a ComDtmInfo through Initialize. That Initialize fills its device list from GetChildren.
 * The device Initialize calls GetChildren again, so the whole subtree below is copied recursively.
 * Fieldbus names come from a DTM's bus categories, by matching their GUID against three fixed
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using BelneVel.Test.TestServiceComponent.Contracts;

namespace BelneVel.Test.TestServiceComponent
{
    public static class DtmExtensions
    {
        public static bool HasDtms(this FdtInfo info)
        {
            return info.ComDtms.Count > 0;
        }

        public static ComDtmInfo GetComDtm(this FdtInfo info, string name)
        {
            // Returns the first entry whose name matches exactly (string == is ordinal and
            // case-sensitive), or null when none does, so duplicate names resolve to the earliest
            // entry.
            return info.ComDtms.Where(dtm => dtm.Name == name).FirstOrDefault();
        }

        public static DeviceDtmInfo GetDeviceDtm(this ComDtmInfo comDtmInfo, string name)
        {
            return comDtmInfo.Children.Where(child => child.Name == name).FirstOrDefault();
        }

        public static bool HasChildWithName(this ComDtmInfo comDtmInfo, string name)
        {
            return comDtmInfo.Children.Where(child => child.Name == name).Count() > 0;
        }

        public static IEnumerable<ComDtmInfo> GetCommunicationDtms(this ISyritiaFdtContainer container)
        {
            // With no project the sequence is simply empty rather than an error; because this is
            // an iterator, the check runs only when enumeration begins.
            if (container.Project != null)
            {
                foreach (IDtmProxy dtm in container.Project.Children)
                {
                    if (dtm != null)
                    {
                        yield return new ComDtmInfo().Initialize(dtm);
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields one DeviceDtmInfo per non-null child; a null Children collection yields
        /// nothing.
        /// </summary>
        public static IEnumerable<DeviceDtmInfo> GetChildren(this IDtmProxy dtm)
        {
            // if the Gateway has a FdtChannel-DtmProxy as the only children
            if (dtm.Children != null && dtm.Children.Count == 1 &&
                dtm.DtmType == DtmType.Gateway &&
                dtm.Children[0] is IFdtChannelProxy)
            {
                // A Gateway whose only child is a channel proxy is passed through: its devices are
                // taken from the channel's children, so the channel itself never appears as a
                // device.
                IFdtChannelProxy channel = dtm.Children[0] as IFdtChannelProxy;

                foreach (IDtmProxy child in channel.Children)
                {
                    if (child != null)
                    {
                        yield return new DeviceDtmInfo().Initialize(child);
                    }
                }
            }
            else if (dtm.Children != null) //the common case
            {
                // A null Children collection yields no devices.
                foreach (IDtmProxy child in dtm.Children)
                {
                    if (child != null)
                    {
                        yield return new DeviceDtmInfo().Initialize(child);
                    }
                }
            }
        }

        /// <summary>
        /// Bus-category GUIDs compared by value in GetFieldbus(Guid); any other GUID maps to
        /// Fieldbus.Unknown.
        /// </summary>
        private static Guid EthercatGuid = new Guid("F3D5F96F-BB67-4210-9A8A-0D98B4C426DA");
        private static Guid ProfinetGuid = new Guid("DFC98364-DAB8-493B-BB92-23B3F92FEBCD");
        private static Guid InterbusGuid = new Guid("655d3f69-b757-4236-8e80-b0f78023b1dd");

        public static Fieldbus GetFieldbus(Guid BusCategory)
        {
            if (BusCategory.Equals(EthercatGuid))
            {
                return Fieldbus.Ethercat;
            }
            else if (BusCategory.Equals(ProfinetGuid))
            {
                return Fieldbus.Profinet;
            }
            else if (BusCategory.Equals(InterbusGuid))
            {
                return Fieldbus.Interbus;
            }
            else
            {
                return Fieldbus.Unknown;
            }
        }

        /// <summary>
        /// Two passes: the first category flagged Required decides the result, and only when none
        /// is Required does the first Supported one decide. The first match returns even when its
        /// GUID is unknown, so a Required unknown GUID plus a Supported EthercatGuid yields
        /// Unknown.
        /// </summary>
        public static Fieldbus GetFieldbus(this IDtmProxy dtm)
        {
            // prefer required buses over supported buses
            foreach (IBusCategory busCategory in dtm.BusCategories)
            {
                if (busCategory.Required)
                {
                    return GetFieldbus(busCategory.BusCategoryValue);
                }
            }

            foreach (IBusCategory busCategory in dtm.BusCategories)
            {
                if (busCategory.Supported)
                {
                    return GetFieldbus(busCategory.BusCategoryValue);
                }
            }

            return Fieldbus.Unknown;
        }

        public static ComDtmInfo Initialize(this ComDtmInfo dtmInfo, IDtmProxy dtm)
        {
            // The List constructor enumerates GetChildren at once, so the whole device subtree is
            // built here rather than lazily.
            dtmInfo.Children = new List<DeviceDtmInfo>(GetChildren(dtm));
            dtmInfo.Name = dtm.Name;
            dtmInfo.Type = dtm.DtmType.ToString();
            dtmInfo.FieldBus = dtm.GetFieldbus().ToString();
            return dtmInfo;
        }

        public static DeviceDtmInfo Initialize(this DeviceDtmInfo dtmInfo, IDtmProxy dtm)
        {
            // Unlike the ComDtmInfo overload, this one rejects a null proxy; GetChildren already
            // filters nulls before it calls here.
            if (dtm == null)
            {
                throw new ArgumentNullException("dtm");
            }

            dtmInfo.Name = dtm.Name;
            dtmInfo.Type = dtm.DtmType.ToString();

            // Children is assigned only when HasChildren is true, otherwise it keeps the value
            // DeviceDtmInfo started with; the mutual recursion with GetChildren stops at proxies
            // without children.
            if (dtm.HasChildren())
            {
                dtmInfo.Children = new List<DeviceDtmInfo>(dtm.GetChildren());
            }

            return dtmInfo;
        }
    }
}
