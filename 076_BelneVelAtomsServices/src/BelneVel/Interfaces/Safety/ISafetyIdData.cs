/*
 * Pairs an FSoE and a PROFIsafe safety ID, each with an active flag.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyIdData
    {
        ISafetyIdValueData FsoeId { get; }
        bool FsoeIsActive { get; }
        ISafetyIdValueData ProfisafeId { get; }
        bool ProfisafeIsActive { get; }
    }
}
