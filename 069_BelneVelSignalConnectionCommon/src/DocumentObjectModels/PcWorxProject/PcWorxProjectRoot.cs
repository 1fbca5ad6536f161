/*
 * Top of the project document, bound to the IPPNIO root element. It carries the Version block, the
 * controller parameters as CtlrParas, and the devices as AR items inside an ARs wrapper. It can be
 * created empty for XmlSerializer or filled in one step through the second constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [XmlRoot("IPPNIO")]
    [System.CLSCompliant(false)]
    public class PcWorxProjectRoot
    {
        private Version version;
        private Collection<Device> devices = new Collection<Device>();
        private ControllerParameters controllerParameters;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the root when
        /// reading.
        /// </summary>
        public PcWorxProjectRoot()
        {
        }

        public PcWorxProjectRoot(ControllerParameters parameters, Version version, IEnumerable<Device> devices)
        {
            this.controllerParameters = parameters;
            this.version = version;
            // The devices are copied into a fresh collection, so later changes to the caller's
            // sequence do not reach the root. A null sequence throws as soon as the foreach
            // starts.
            this.devices = new Collection<Device>();
            foreach (Device device in devices)
            {
                this.devices.Add(device);
            }
        }

        [XmlElement]
        public Version Version
        {
            [DebuggerStepThrough]
            get
            {
                return this.version;
            }

            [DebuggerStepThrough]
            set
            {
                this.version = value;
            }
        }

        [XmlElement("CtlrParas")]
        public ControllerParameters ControllerParameters
        {
            [DebuggerStepThrough]
            get
            {
                return this.controllerParameters;
            }

            [DebuggerStepThrough]
            set
            {
                this.controllerParameters = value;
            }
        }

        [XmlArray("ARs")]
        [XmlArrayItem("AR")]
        public Collection<Device> Devices
        {
            [DebuggerStepThrough]
            get
            {
                return this.devices;
            }

            // The setter replaces the whole collection rather than merging into it.
            [DebuggerStepThrough]
            set
            {
                this.devices = value;
            }
        }
    }
}
