namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a prepare restore point request.
    /// </summary>
    [MessageContract]
    public class PrepareRestorePointRequest
    {
    }
}
