/*
 * Progress sink with settable text and value, passed to Deploy and Activate.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface ITargetProgress
    {
        string ProgressText { get; set; }
        double ProgressValue { get; set; }
    }
}
