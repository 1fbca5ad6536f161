/*
 * Declares an internal class with no members.
 */
namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel.MadaImporter
{
  internal class KernelSystemMadaImport
  {
  }
}
