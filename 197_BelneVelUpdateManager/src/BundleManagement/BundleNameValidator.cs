/*
 * Decides whether a proposed bundle file name may be used, giving either a yes/no answer or a
 * user-facing error message. Both paths run the same checks. The full path under the bundle
 * directory must fit in 255 characters, and the name must be free: no open editor has reserved it
 * and no stored bundle file has it. Name syntax is delegated to the injected file name validator.
 * BundleSettings must be assigned before either public method is called, because the length and
 * reservation checks read it.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement
{
    internal class BundleNameValidator : IBundleNameValidator
    {
        private readonly IBundlePersistence bundlePersistence;

        private readonly IFileNameValidator fileNameValidator;

        private readonly IOpenedBundleProvider openedBundleProvider;

        private readonly IPath path;

        public BundleNameValidator(
            [NotNull] IOpenedBundleProvider openedBundleProvider,
            [NotNull] IBundlePersistence bundlePersistence,
            [NotNull] IFileNameValidator fileNameValidator,
            [NotNull] IPath path)
        {
            this.openedBundleProvider = openedBundleProvider ?? throw new ArgumentNullException(nameof(openedBundleProvider));
            this.bundlePersistence = bundlePersistence ?? throw new ArgumentNullException(nameof(bundlePersistence));
            this.fileNameValidator = fileNameValidator ?? throw new ArgumentNullException(nameof(fileNameValidator));
            this.path = path ?? throw new ArgumentNullException(nameof(path));
        }

        /// <summary>
        /// The first failing check wins, in this order: length, then reservation, then the
        /// validator's verdict on the path argument. That verdict is returned as is.
        /// </summary>
        public string GetErrorMessage(string fileName, string generatedName, string path, BundleExtension extension)
        {
            var validPathError = CheckFilePathLength(fileName);
            if (!string.IsNullOrEmpty(validPathError)) return validPathError;

            if (IsReserved(fileName, generatedName, extension))
                return BundleManagerResources.OpenBundleDialogViewModel_ValidatePath_Bundle_with_the_same_name_already_exist;

            return fileNameValidator.ValidateName(path);
        }

        /// <summary>
        /// Runs the same checks as GetErrorMessage, but tests syntax first and on the file name
        /// itself. Any non-blank validator message makes the name invalid.
        /// </summary>
        public bool IsValidBundleName(string fileName, string generatedName, BundleExtension newExtension)
        {
            if (!IsValidFileName(fileName)) return false;
            if (!string.IsNullOrEmpty(CheckFilePathLength(fileName))) return false;

            return !IsReserved(fileName, generatedName, newExtension);
        }

        public IBundleSettings BundleSettings { get; set; }

        private string CheckFilePathLength(string bundleName)
        {
            // The length covers the directory, separator, name, ".scatter" and the settings'
            // extension. A full path of 255 characters passes and one of 256 is rejected.
            var fullBundlePath = path.Combine(bundlePersistence.BundleDirectoryPath, $"{bundleName}.scatter{BundleSettings.Extension}");
            if (fullBundlePath.Length > 255) return CommonResources.UpdateManager_PathOrFileNameIsTooLong;

            return string.Empty;
        }

        private bool IsFileExists(string fileName, BundleExtension extension)
        {
            var fileNameWithExtension = $"{fileName}.scatter{extension}";
            var bundles = bundlePersistence.GetBundles();
            // Matches on the file name part of the path, so an existing bundle in any subfolder counts. The
            // comparison is case-sensitive.
            return bundles.Any(file => System.IO.Path.GetFileName(file) == fileNameWithExtension);
        }

        private bool IsOpenedInEditor(string fileName, BundleExtension extension)
        {
            var fullFileName = fileName + ".scatter" + extension;
            return openedBundleProvider.IsNameReserved(BundleSettings, fullFileName);
        }

        private bool IsReserved(string fileName, string generatedName, BundleExtension extension)
        {
            // A name equal to generatedName, ignoring case, with the same extension as
            // BundleSettings.OriginalFileExtension is never reserved. That pairing passes even if
            // an open editor or an existing file uses it.
            if (string.Equals(fileName, generatedName, StringComparison.CurrentCultureIgnoreCase)
                && BundleSettings.OriginalFileExtension == extension)
                return false;

            return IsOpenedInEditor(fileName, extension) || IsFileExists(fileName, extension);
        }

        private bool IsValidFileName(string fileName)
        {
            return string.IsNullOrWhiteSpace(fileNameValidator.ValidateName(fileName));
        }
    }
}
