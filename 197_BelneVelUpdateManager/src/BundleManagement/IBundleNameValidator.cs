/*
 * Validates bundle names against settings assigned through BundleSettings, giving either a yes/no
 * answer or the text of an error message.
 */
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement
{
    public interface IBundleNameValidator
    {
        IBundleSettings BundleSettings { get; set; }

        string GetErrorMessage(string fileName, string generatedName, string path, BundleExtension extension);

        bool IsValidBundleName(string fileName, string generatedName, BundleExtension newExtension);
    }
}
