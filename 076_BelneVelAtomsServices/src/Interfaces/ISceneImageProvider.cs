using System.Drawing;

namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Provides an image based on the InteriorDesigner.
    /// </summary>
    public interface ISceneImageProvider
    {
        #region methods

        /// <summary>
        /// Determines if an image of the scene can be provided.
        /// </summary>
        /// <returns>
        /// <code>True</code> if an image can be provided, <code>false</code>
        /// otherwise. This method returns always <code>false</code> in non UI
        /// environments.
        /// </returns>
        bool CanGetImageOfScene();

        /// <summary>
        /// Returns an image for the current scene if a scene exist, else null.
        /// </summary>
        /// <returns>An image based on the current scene.</returns>
        Image GetImageOfScene(int width, int height);
        #endregion
    }
}
