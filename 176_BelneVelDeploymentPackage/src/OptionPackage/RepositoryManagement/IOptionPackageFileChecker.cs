namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides access to an option package file.
    /// </summary>
    public interface IOptionPackageFileChecker
    {
        /// <summary>
        /// Checks the file.
        /// </summary>
        /// <param name="optionPackageFilePath">The option package file path.</param>
        OptionPackageFileValidationResult CheckFile(string optionPackageFilePath);
    }
}
