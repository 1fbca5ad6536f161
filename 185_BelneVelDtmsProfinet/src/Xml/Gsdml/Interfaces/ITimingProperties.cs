/*
 * Declares timing limits as ushort ranges for reduction ratios and the send clock, with the
 * power-of-two and non-power-of-two reduction ratios kept apart, plus a ReadXml method for loading
 * them.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using System.Xml;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

    public interface ITimingProperties
    {
        Range<ushort> ReductionRatioPow2 { get; }

        Range<ushort> ReductionRatioNonPow2 { get; }

        Range<ushort> ReductionRatio { get; }

        Range<ushort> SendClock { get; }

        void ReadXml(XmlReader reader);
    }
}
