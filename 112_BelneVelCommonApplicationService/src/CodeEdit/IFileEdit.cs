/*
 * Hands out read or write access objects for a document path.
 */
namespace BelneVel.Common.ApplicationServices.CodeEdit {
  public interface IFileEdit {
    ICodeRead GetReadAccess(string path);

    ICodeWrite GetWriteAccess(string path);
  }
}
