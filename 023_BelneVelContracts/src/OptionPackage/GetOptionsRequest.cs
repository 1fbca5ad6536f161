namespace BelneVel.Contracts.OptionPackage
{
    using System.ServiceModel;

    /// <summary>
    /// Represents a <see cref="FullOptionData"/> retrieval request.
    /// </summary>
    [MessageContract]
    public class GetOptionsRequest
    {
    }
}
