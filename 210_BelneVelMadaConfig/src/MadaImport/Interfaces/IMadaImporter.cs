/*
 * Runs a MADA import and offers a separate step for pre-import actions.
 */
namespace BelneVel.MadaConfig.MadaImport.Interfaces
{
  public interface IMadaImporter
  {
    void Import();
    void DoPreImportActions();
  }
}
