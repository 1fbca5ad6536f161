using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.PriviVik.Components.Kop;

namespace BelneVel.PriviVik.Contracts
{
    /// <summary>
    ///     interface for the filling of kop information.
    /// </summary>
    public interface IKopFileInformationProvider
    {
        /// <summary>
        /// Fills the kop information.
        /// </summary>
        /// <param name="zip"> zipfile.</param>
        /// <param name="kopInformation"> kop information.</param>
        void FillKopInformation(ZipFile zip, KopInformation kopInformation);
    }
}
