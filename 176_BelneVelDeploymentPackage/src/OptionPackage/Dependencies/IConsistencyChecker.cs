namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public interface IConsistencyChecker
    {
        /// <summary>
        /// Method to receive the consistency of a option package.
        /// </summary>
        /// <param name="pathToKopFile">Path to the *.kop file</param>
        /// <returns><see cref="OptionPackageConsistencyErrors"/>Enumeration with consistency type.</returns>
        OptionPackageConsistencyErrors GetPackageConsistency(string pathToKopFile);

        ConsistencyResult GetPackageConsistency(string pathToKopFile, out LandaliaOptionPackage optionPackage);
    }

    /// <summary>
    /// Zero is the only success value; every other member names one failed consistency check.
    /// </summary>
    public enum OptionPackageConsistencyErrors
    {
        Consistent = 0,
        MetaDataNotFound = 1,
        /// <summary>
        /// Set when the metadata display name differs from the HMI option entry in the version ini.
        /// </summary>
        MetaDataDispNameDoesNotMatchVersionIniOptionHmi = 2,
        MetaDataVersionDoesNotVersionIniVersion = 3,

        MetaDataNameDoesNotMatchVersionIniOption = 4,
        /// <summary>
        /// The version ini is checked separately from the metadata, so either file can be missing
        /// alone.
        /// </summary>
        VersionIniNotFound = 5,
        None = Consistent,
    }
}
