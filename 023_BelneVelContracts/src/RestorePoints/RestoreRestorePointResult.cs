namespace BelneVel.Contracts.RestorePoints
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a restore restore point result.
    /// </summary>
    [MessageContract]
    public class RestoreRestorePointResult
    {
    }
}
