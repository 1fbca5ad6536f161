/*
 * View model for deploying to one target. Progress text and value are settable, like
 * ITargetProgress. State, last error, address, image and name are read-only. Deploy takes a
 * cancellation token.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.Threading;

    public interface ITargetDeploymentViewModel
    {
        string LastError { get; }
        string ProgressText { get; set; }
        double ProgressValue { get; set; }
        TargetState State { get; }
        string TargetAddress { get; }
        object TargetImage { get; }
        string TargetName { get; }
        void Deploy(CancellationToken cancellationToken);
    }
}
