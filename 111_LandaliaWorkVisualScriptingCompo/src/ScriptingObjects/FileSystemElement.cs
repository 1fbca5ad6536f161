/*
 * Base for scripting objects that wrap an archive object, with one static Changed handler shared
 * by all derived types.
 */
using Syritia.Archive;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
  public class FileSystemElement : ScriptingObject
  {
    internal static System.EventHandler<FileSystemChangedEventArgs> Changed;
    protected FileSystemElement(IContainer container, IArchiveObject originalObject) : base(container, originalObject) { }
  }
}
