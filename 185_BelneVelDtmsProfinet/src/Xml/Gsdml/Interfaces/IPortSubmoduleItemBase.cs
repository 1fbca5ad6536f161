/*
 * Port submodule: fiber optic and MAU type ranges, a single MauType and a parameterization flag,
 * plus port delays and power budget control, each paired with a Specified flag.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IPortSubmoduleItemBase : IAnySubmoduleItemBase
    {
        Range<ushort> FiberOpticTypes                 { get; }
        bool PowerBudgetControlSupported            { get; }
        bool PowerBudgetControlSupportedSpecified   { get; }
        bool MaxPortTxDelaySpecified                { get; }
        uint MaxPortTxDelay                         { get; }
        uint MaxPortRxDelay                         { get; }
        bool MaxPortRxDelaySpecified                { get; }
        bool ParameterizationDisallowed             { get; }
        Range<ushort> MauTypes                        { get; }
        /// <summary>
        /// MauType is the only settable member here, while MauTypes holds a range.
        /// </summary>
        MauType MauType                             { get; set; }
    }
}
