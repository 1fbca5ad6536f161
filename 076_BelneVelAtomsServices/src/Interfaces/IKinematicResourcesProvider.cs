using System.Windows.Media;

namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// GetImage may return null, so callers need a fallback image.
    /// </summary>
    public interface IKinematicResourcesProvider
    {
        /// <summary>
        /// Returns an image for the given kinematic serial number or null.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The kinematic image.</returns>
        ImageSource GetImage(string serialNumber);
    }
}
