/*
 * Wraps a schema Profinet device as read-only lists of application relations, each with its
 * modules. The lists are fixed when built. Each module wrapper keeps a reference to the schema
 * module, and its setters write slot and ident numbers straight into it, so edits change the
 * underlying document object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A Profinet device of the parameter document; its application relations and modules write into the document.
    /// </summary>
    public class ProfinetDeviceParameters : IProfinetDevice
    {
        public ProfinetDeviceParameters(Device device)
        {
            // A missing AR array becomes an empty list.
            this.AR = (device.AR ?? new AR[0]).Select(ar => (IProfinetAR)new ProfinetARParameters(ar)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<IProfinetAR> AR { get; }

        private class ProfinetARParameters : IProfinetAR, IProfinetModuleList
        {
            public ProfinetARParameters(AR ar)
            {
                this.Modules = (ar.ModuleList ?? new List<Module>()).Select(m => (IProfinetModule)new ProfinetModuleParameters(m)).ToList().AsReadOnly();
            }

            public IProfinetModuleList ModuleList
            {
                // The AR acts as its own module list, so ModuleList hands back this object and its
                // Modules.
                get { return this; }
            }

            public ReadOnlyCollection<IProfinetModule> Modules { get; }
        }

        private class ProfinetModuleParameters : IProfinetModule
        {
            /// <summary>
            /// Held by reference, so reads also see later changes made directly to the schema
            /// module.
            /// </summary>
            private readonly Module module;

            public ProfinetModuleParameters(Module module)
            {
                this.module = module;
            }

            public ushort SlotNumber
            {
                get { return this.module.slotNumber; }
                set { this.module.slotNumber = value; }
            }

            public uint ModuleIdentNumber
            {
                get { return this.module.moduleIdentNumber; }
                set { this.module.moduleIdentNumber = value; }
            }
        }
    }
}
