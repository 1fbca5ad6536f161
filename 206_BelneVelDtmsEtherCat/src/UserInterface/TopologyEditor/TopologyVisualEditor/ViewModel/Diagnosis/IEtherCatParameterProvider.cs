/*
 * Gives validators one view of a device's EtherCAT settings, so the same rules can be applied
 * whether the values come from a DTM or from a view model. A value of zero for Alias or
 * EtherCatAddress means unset.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    using FDTEtherCATParameterSchema;

    public interface IEtherCatParameterProvider
    {
        ushort Alias { get; }

        bool Disconnectable { get; }
        DistributedClock DistributedClock { get; }
        ushort EtherCatAddress { get; }
        bool IsReferenceClock { get; }
        PreviousPort PreviousPort { get; }
        string SystemTag { get; }
        IEnumerable<IConfiguredPortViewModel> AvailablePorts { get; }
    }
}
