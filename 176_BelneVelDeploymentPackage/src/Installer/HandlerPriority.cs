namespace BelneVel.DeploymentPackage.Installer
{

    /// <summary>
    /// Higher values are more specific. A Special handler (1000) is preferred over Common (500),
    /// and Common over Abstract (100).
    /// </summary>
    public enum HandlerPriority
    {
        /// <summary>
        /// Priority for all abstract handler implementations.
        /// </summary>
        Abstract = 100,

        /// <summary>
        /// Priority for all default/common handler implementations.
        /// </summary>
        Common = 500,

        /// <summary>
        /// Priority for all special handler implementations.
        /// </summary>
        Special = 1000
    }

}
