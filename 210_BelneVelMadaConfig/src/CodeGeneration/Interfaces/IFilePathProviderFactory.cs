/*
 * Hands out an IFilePathProvider selected by a FilePathProviderTypes value, so callers depend only
 * on the interface.
 */
using BelneVel.MadaConfig.CodeGeneration.Factories;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IFilePathProviderFactory
  {
    IFilePathProvider GetFilePathProvider(FilePathProviderTypes type);
  }
}
