/*
 * Extra icon and text for a deployment target, plus a HasAdditionalInfo flag.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    public interface IAdditionalTargetInfo
    {
        object AdditionalIcon { get; }
        string AdditionalText { get; }
        bool HasAdditionalInfo { get; }
    }
}
