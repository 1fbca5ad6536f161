namespace BelneVel.UpdateManager.OptionPages
{
    /// <summary>
    /// Names the option pages share with the bundle manager.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The path service identifier of the bundle folder (also its folder name below UserData).
        /// </summary>
        public const string UpdateBundlesPathIdentifier = "UpdateBundles";
    }
}
