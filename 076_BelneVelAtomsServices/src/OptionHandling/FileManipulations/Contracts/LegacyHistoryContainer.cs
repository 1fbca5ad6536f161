/*
 * Plain holder that pairs a history value with an origin value and has no logic of its own.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts
{
    public class LegacyHistoryContainer : ILegacyHistoryContainer
    {
        public string HistoryValue { get; set; }

        public string OriginValue { get; set; }
    }
}
