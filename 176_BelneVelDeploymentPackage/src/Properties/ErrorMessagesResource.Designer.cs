namespace BelneVel.DeploymentPackage.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Error texts of the deployment package, read from ErrorMessagesResource.resx.
    /// </summary>
    internal class ErrorMessagesResource
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("BelneVel.DeploymentPackage.Properties.ErrorMessagesResource", typeof(ErrorMessagesResource).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string ErrorDeleteDefaultProfile => ResourceManager.GetString("ErrorDeleteDefaultProfile", Culture);

        internal static string ErrorPackageInvalid => ResourceManager.GetString("ErrorPackageInvalid", Culture);

        internal static string ErrorReadingCorruptedPackage => ResourceManager.GetString("ErrorReadingCorruptedPackage", Culture);

        internal static string ErrorRootPathInitializedOnce => ResourceManager.GetString("ErrorRootPathInitializedOnce", Culture);
    }
}
