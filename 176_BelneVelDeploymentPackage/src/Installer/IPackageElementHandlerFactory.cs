namespace BelneVel.DeploymentPackage.Installer
{
    public interface IPackageElementHandlerFactory
    {
        /// <summary>
        /// The element type is passed as a string, presumably a KrcElementType name.
        /// </summary>
        IPackageElementHandler CreatePackageElementHandler(string elementType);
    }
}
