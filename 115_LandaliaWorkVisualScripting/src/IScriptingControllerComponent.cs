/*
 * Component with a settable display name, its original name and catalog name, and a Remove that
 * returns a bool.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingControllerComponent
  {
    string DisplayName { get; set; }

    string OriginalCatalogName { get; }

    string OriginalName { get; }

    bool Remove();
  }
}
