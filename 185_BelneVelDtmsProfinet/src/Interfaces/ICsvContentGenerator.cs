/*
 * Contract for producing CSV text, given the trenner string and whether a header row is written.
 */
namespace BelneVel.Dtms.Profinet.Interfaces
{
    internal interface ICsvContentGenerator
    {
        string GetCsvContent(string trenner, bool writeHeader);
    }
}
