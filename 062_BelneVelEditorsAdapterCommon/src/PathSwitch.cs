namespace BelneVel.EditorsAdapter.Common
{
    using BelneVel.AtomsServices.Commands;

    public class PathSwitch
    {
        protected PathSwitch()
        {
        }

        /// <summary>
        /// Checks whether the path is an object store path.
        /// </summary>
        /// <param name="path">Object store path or URI</param>
        /// <returns>True if the path is an object store path or URI; otherwise false.</returns>
        public static bool IsObjectStorePath(string path)
        {
            // Besides archive URIs, paths that start with or contain a DeviceControllers# segment,
            // or end with /Option, also count as object store paths. A null path throws here
            // unless the URI check rejects it first.
            return ExternalFilesUtilities.IsArchiveFileUri(path) || path.StartsWith("DeviceControllers#") ||
                   path.Contains("/DeviceControllers#") || path.EndsWith("/Option");
        }
    }
}
