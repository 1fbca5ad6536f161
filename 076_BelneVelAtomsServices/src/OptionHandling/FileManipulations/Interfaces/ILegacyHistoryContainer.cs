/*
 * Holds a history value and its origin value for legacy history handling.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    public interface ILegacyHistoryContainer
    {
        string HistoryValue { get; set; }

        string OriginValue { get; set; }
    }
}
