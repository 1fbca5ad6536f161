using System;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;
using ISubmoduleFactory = BelneVel.Dtms.Profinet.Xml.Interfaces.ISubmoduleFactory;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    /// <summary>
    /// Factory class for creating Submodules.
    /// </summary>
    internal class SubmoduleFactory : ISubmoduleFactory
    {
        /// <summary>
        /// Version of the receiving controller; it selects which submodule XML form is produced.
        /// </summary>
        private readonly Version controllerVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubmoduleFactory"/> class.
        /// </summary>
        /// <param name="controller">Version of the LANDALIA Controller receiving the XML.</param>
        internal SubmoduleFactory(Version controller)
        {
            this.controllerVersion = controller;
        }

        /// <summary>
        /// Creates a submodule.
        /// </summary>
        /// <param name="dtm"> PROFINET DTM instance.</param>
        /// <param name="module"> Module of submodule.</param>
        /// <param name="submodule">Data of submodule.</param>
        /// <returns> Instance of (<see cref="Submodule"/>) used by LANDALIA controller.</returns>
        public Interfaces.ISubmodule CreateSubmodule(Jigfdt.Fdt100.IDtm dtm, Module module, SubModule submodule)
        {
            Interfaces.ISubmodule result;

            // From 8.5 on the shorter submodule form is emitted; older controllers get the full
            // form with its extra fixed fields.
            if (this.controllerVersion.IsHigherThanOrEqualTo85())
            {
                // For LANDALIA >= V8.5 we are using a smaller XML file.
                result = new Xml.Ippnio2.Submodule
                {
                    SubmoduleId = submodule.subModuleIdentNumber, // STEP 7 names this "Identification", spec says "Type"
                    SubslotNumber = submodule.subSlotNumber,

                    Properties = new SubmoduleProperties(dtm, module, submodule),
                    ElementDescriptions = SubmoduleElementDescriptionFactory.CreateElementDescriptions(dtm, module.slotNumber, submodule.subSlotNumber),
                };
            }
            else
            {
                // The legacy form has a fixed element id, an empty FDCML file and both identifiers
                // excluded from the CRC.
                result = new Xml.Ippnio1.Submodule
                {
                    CeId = "ceModule",
                    FdcmlFile = string.Empty,
                    ModEquId = new ModEquId { ExCRC = ExCRC.Excclude },
                    ModuleName = new ModName { ExCRC = ExCRC.Excclude },
                    SubmoduleId = submodule.subModuleIdentNumber, // STEP 7 names this "Identification", spec says "Type"
                    SubslotNumber = submodule.subSlotNumber,

                    Properties = new SubmoduleProperties(dtm, module, submodule),
                    ElementDescriptions = SubmoduleElementDescriptionFactory.CreateElementDescriptions(dtm, module.slotNumber, submodule.subSlotNumber),
                };
            }

            return result;
        }
    }
}
