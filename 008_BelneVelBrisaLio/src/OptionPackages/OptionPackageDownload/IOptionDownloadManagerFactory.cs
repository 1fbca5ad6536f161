namespace BelneVel.BrisaLio.OptionPackages.OptionPackageDownload
{
    public interface IOptionDownloadManagerFactory
    {
        /// <summary>
        /// Supplies an IOptionDownloadManager instance through one parameterless call.
        /// </summary>
        IOptionDownloadManager GetDownloadManager();

    }
}
