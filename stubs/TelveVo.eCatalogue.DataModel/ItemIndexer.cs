// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Indexer
{
    /// <summary>Indexes the catalogue's sources.</summary>
    public class ItemIndexer
    {
        public static ItemIndexer Instance { get; } = new ItemIndexer();

        public static event EventHandler<SourcesUpdatedEventArgs> SourcesIndexingFinished;

        /// <summary>The host indexes its sources in the background; here indexing finishes at once.</summary>
        public void StartIndexingSources(bool forceReindex)
        {
            SourcesIndexingFinished?.Invoke(this, new SourcesUpdatedEventArgs());
        }
    }
}
