/*
 * Describes a deployment target by address and an assignment flag, with local and online names and
 * images.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface ITargetInfo
    {
        string Address { get; }
        bool IsAssigned { get; }
        object LocalImage { get; }
        string LocalName { get; }
        object OnlineImage { get; }
        string OnlineName { get; }
    }
}
