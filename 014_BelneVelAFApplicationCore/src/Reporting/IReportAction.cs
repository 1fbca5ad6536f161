/*
 * One report step: creates an item in a given directory, writing to a log.
 */
namespace BelneVel.AFApplicationCore.Reporting
{
    public interface IReportAction
    {
        void CreateItem(string directory, IReportLog log);
    }
}
