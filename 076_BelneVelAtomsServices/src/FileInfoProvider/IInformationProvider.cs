/*
 * A provider bound to one file extension and one registry tool name. It produces an IInformation
 * for a file path, and has a separate loading variant.
 */
namespace BelneVel.AtomsServices.FileInfoProvider
{
    public interface IInformationProvider
    {
        #region properties

        string FileExtension { get; }
        string RegistryToolName { get; }

        #endregion

        #region methods

        IInformation GetInformation(string filePath);
        IInformation GetLoadingInformation(string filePath);

        #endregion
    }
}
