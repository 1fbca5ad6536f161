using System.Collections.Generic;

namespace Syritia.Text.Extensions
{
    /// <summary>
    /// A control whose view state (e.g. caret line, zoom) can be stored as name/value pairs and restored.
    /// </summary>
    public interface ISyritiaMementoOriginator
    {
        IDictionary<string, string> CreateMemento();

        void RestoreMemento(IDictionary<string, string> memento);
    }
}
