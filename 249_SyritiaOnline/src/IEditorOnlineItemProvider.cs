using System.Collections.Generic;

namespace Syritia.Online
{
    /// <summary>
    /// Supplies an editor with the online items of the worksheet it shows.
    /// </summary>
    public interface IEditorOnlineItemProvider
    {
        string WorksheetName { get; }

        IEnumerable<OnlineItemDescriptor> GetOnlineItems();
    }
}
