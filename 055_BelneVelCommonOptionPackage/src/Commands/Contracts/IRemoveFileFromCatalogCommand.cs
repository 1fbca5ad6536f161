namespace BelneVel.Common.OptionPackage.Commands.Contracts
{
    /// <summary>
    /// Removes one external file from an option description's catalog.
    /// </summary>
    public interface IRemoveFileFromCatalogCommand
    {
    }
}
