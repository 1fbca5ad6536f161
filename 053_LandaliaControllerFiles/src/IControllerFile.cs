/*
 * A readable file with full and short names, opened or read whole.
 */
using System.IO;

namespace Landalia.ControllerFiles
{
    public interface IControllerFile
    {
        string FullName { get; }

        string Name { get; }
        
        Stream OpenRead();
        
        string ReadAllText();
    }
}
