/*
 * Typed wrapper for the MotionModes root element with two child references, Version and Device.
 * Each reference finds its child by qualified name inside the wrapped XElement. The insertion
 * delegates put a new Version first among the children and a new Device after Version, which keeps
 * that order in the written file.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public class MotionModesElement : XElementBase
    {
        private readonly XElementReference<VersionElement> version;
        private readonly XElementReference<DeviceElement> device;

        public MotionModesElement()
            : this(MotionModesDocument.DefaultNamespace + "MotionModes")
        {
        }

        public MotionModesElement(XName name)
            : this(new XElement(name))
        {
        }

        public MotionModesElement(XElement element)
            : base(element)
        {
            // Child names are built from Namespace, so Version and Device are looked up and
            // created under one and the same namespace.
            var versionElementName = Namespace + "Version";
            version = new XElementReference<VersionElement>(Element, versionElementName, x => new VersionElement(x),
                (p, e) => p.AddFirst(e));

            XName deviceElementName = Namespace + "Device";
            device = new XElementReference<DeviceElement>(Element, deviceElementName, x => new DeviceElement(x),
                (p, e) => p.AddAfter(e, versionElementName));
        }

        public VersionElement Version
        {
            get
            {
                return version.Value;
            }
            set
            {
                version.Value = value;
            }
        }

        public DeviceElement Device
        {
            get
            {
                return device.Value;
            }
            set
            {
                device.Value = value;
            }
        }

        /// <summary>
        /// Creates the child through its reference, which places it with the insertion delegate
        /// given in the constructor.
        /// </summary>
        public VersionElement CreateVersion()
        {
            return version.Create();
        }

        public DeviceElement CreateDevice()
        {
            return device.Create();
        }
    }
}
