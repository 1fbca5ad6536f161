/*
 * Declares reading and writing of indexed LdcReaction entries, plus a checksum and a validity
 * check.
 */
namespace BelneVel.ToolBaseManagement.FileHandling.CustomDat
{
  using Atoms.Kinematic;

  public interface ICustomDat
  {
    string GetLdcChecksum();

    LdcReaction GetLdcData(int index);

    bool IsValid();

    void SetLdcData(int index, LdcReaction ldcReaction);
  }
}
