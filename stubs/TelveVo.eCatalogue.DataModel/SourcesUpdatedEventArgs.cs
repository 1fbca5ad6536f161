// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Indexer
{
    /// <summary>Data of the indexer's sources events.</summary>
    public class SourcesUpdatedEventArgs : EventArgs
    {
    }
}
