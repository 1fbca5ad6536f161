/*
 * Contract for adding analyzer results as notifications and removing them singly, by source, or
 * all at once.
 */
namespace BelneVel.ProjectAnalysis.Contracts
{
    public interface INotificationService
    {
        void AddNotification(AnalyzerResult result);

        void ClearNotifications(bool includeFixedResults);

        void ClearNotifications(string source);

        void RemoveNotification(AnalyzerResult result);
    }
}
