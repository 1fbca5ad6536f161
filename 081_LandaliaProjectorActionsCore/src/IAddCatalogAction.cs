/*
 * Describes a generator action that adds a catalog named by CatalogName.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface IAddCatalogAction : IGeneratorAction
    {
        string CatalogName { get; set; }
    }
}
