using System.Collections.Generic;
using BelneVel.Dtms.Common.Xml;
using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    /// <summary>
    /// Represents a module of profinet dtm module structure. It contains a "dtm-Module" and submodule wrappers.
    /// </summary>
    public class DtmModuleWrapper
    {
        public DtmModuleWrapper(FDTProfinetIOParameterSchema.Module originalModule)
        {
            OriginalModule = originalModule;
            // Starts empty and is filled separately, so it may not line up with
            // OriginalModule.SubModuleList.
            DtmSubmoduleWrappers = new List<DtmSubmoduleWrapper>();
        }

        public List<DtmSubmoduleWrapper> DtmSubmoduleWrappers { get; set; }
        public FDTProfinetIOParameterSchema.Module OriginalModule { get; private set; }
    }

    /// <summary>
    /// Represents a submodule of profinet dtm module structure. It contains a "dtm-SubModule" plus its io data.
    /// </summary>
    public class DtmSubmoduleWrapper
    {
        /// <summary>
        /// With this constructor IoData stays null and ProfisafeSupported false until set.
        /// </summary>
        public DtmSubmoduleWrapper(FDTProfinetIOParameterSchema.SubModule originalSubModule)
        {
            OriginalSubModule = originalSubModule;
        }

        public DtmSubmoduleWrapper(FDTProfinetIOParameterSchema.SubModule originalSubModule, IIoData ioData, bool profisafeSupported) : this(originalSubModule)
        {
            IoData = ioData;
            ProfisafeSupported = profisafeSupported;
        }

        public IIoData IoData { get; set; }
        public FDTProfinetIOParameterSchema.SubModule OriginalSubModule { get; private set; }
        public bool ProfisafeSupported { get; set; }
    }
}
