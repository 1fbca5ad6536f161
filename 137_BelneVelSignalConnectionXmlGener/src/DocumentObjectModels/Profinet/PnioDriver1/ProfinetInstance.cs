/*
 * Gathers the PROFINET devices for one bus instance and rejects the set when names or ids collide.
 * The constructor sets fixed timing defaults and takes the first communication DTM of the class C
 * fieldbus. It adds that DTM itself when it uses the device stack, then adds every grandchild
 * under its first child, each wrapped in a ProfinetDevice. Validate then compares the devices
 * pairwise and logs each clash before the constructor throws.
 */
using System;
using System.Collections.Generic;

using Syritia.Components;
using Syritia.Fdt.Container;

using BelneVel.CoreUtil;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1
{
    /// <summary>
    /// Represents an element that is supported by the <c>Driver</c> element.
    /// </summary>
    /// <remarks>
    /// - <c>xsi:noNamespaceSchemaLocation = "/Roboter/Config/System/Common/Schemes/PNIODriver.xsd"</c>
    /// </remarks>
    internal class ProfinetInstance
    {
        #region Constructors and destructor

        internal ProfinetInstance(IXmlGenerationContext context, Common.IBusInstance instance)
        {
            // Timing is fixed here at 8 for busCycleTime and 20000 for busTimeout, and the
            // driver-1 root writes both as attributes.
            this.BusCycleTime = 8;
            this.BusTimeout = 20000;

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            this.BusInstanceName = instance.Name;
            var devices = new List<ProfinetDevice>();

            // The device list comes from the first communication DTM of the class C fieldbus,
            // while the instance only supplies the name.
            var masterProfinetDtm = context.CommunicationDtms[Fieldbus.ProfinetClassC][0];
            // The master's own device-stack entry goes first, so its name and id are checked
            // against the other devices like any other.
            if (masterProfinetDtm.UseDeviceStack())
            {
                devices.Add(new ProfinetDevice(masterProfinetDtm));
            }

            // Devices are read from the children of the first child only. With no children, the
            // list holds at most the master entry.
            if (masterProfinetDtm.Children.Count != 0)
            {
                foreach (IDtmProxy device in masterProfinetDtm.Children[0].Children)
                {
                    devices.Add(new ProfinetDevice(device));
                }
            }

            this.Devices = devices;

            // Every duplicate is logged before the throw, so all clashes are reported at once.
            if (!Validate(this, context))
            {
                throw new XmlGenerationException("PNIODriver.xml");
            }
        }

        #endregion

        #region Properties

        internal int BusCycleTime { get; set; }

        internal string BusInstanceName { get; set; }

        internal int BusTimeout { get; set; }

        internal List<ProfinetDevice> Devices { get; set; }

        #endregion

        #region Methods

        #region static methods

        /// <summary>
        /// Compares each unordered pair once, with j starting after i, so three devices with one
        /// name log three errors, for pairs 0-1, 0-2 and 1-2. Zero or one device returns true.
        /// Names compare by case-sensitive ordinal string equality.
        /// </summary>
        private static bool Validate(ProfinetInstance instance, IXmlGenerationContext context)
        {
            var result = true;
            var deviceLength = instance.Devices.Count;
            for (var i = 0; i < deviceLength - 1; i++)
            {
                var leftDeviceInfo = instance.Devices[i].DeviceInfo;
                for (var j = i + 1; j < deviceLength; j++)
                {
                    var right = instance.Devices[j];
                    var rightDeviceInfo = right.DeviceInfo;

                    if (leftDeviceInfo.Name == rightDeviceInfo.Name)
                    {
                        context.Log("XmlGeneration.MultipleDeviceName", MessageSeverity.Error, new object[] { leftDeviceInfo.Name });
                        result = false;
                    }

                    if (leftDeviceInfo.Id == rightDeviceInfo.Id)
                    {
                        context.Log("XmlGeneration.MultipleDeviceId", MessageSeverity.Error, new object[] { leftDeviceInfo.Id });
                        result = false;
                    }
                }
            }

            return result;
        }

        #endregion

        #endregion
    }
}
