/*
 * Device with a settable display name plus its original name and catalog name.
 */
namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingDevice : IScriptingObject
  {
    string DisplayName { get; set; }

    string OriginalCatalogName { get; }

    string OriginalName { get; }
  }
}
