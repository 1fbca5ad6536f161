/*
 * Contract for writing robot info data to an XPS file, with a flag for overwriting.
 */
using BelneVel.Inspection.RobotInfo.Contracts.Data;

namespace BelneVel.Inspection.PrintDocuments
{
  public interface IXpsFileCreator
  {
    void CreateXpsFile(string filePath, RobotInfoData robotInfoData, bool overwrite);
  }
}
