// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>A source the catalogue reads its items from.</summary>
    public partial class Source
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string LocalizedName { get; set; }

        public string Description { get; set; }

        public bool HasIndex { get; set; }

        public bool IsSystemSource { get; set; }

        public bool IsVisible { get; set; }

        public bool MakeOfflineCopy { get; set; }

        public int OrderIndex { get; set; }

        public CollectionRole Role { get; set; }

        public string SourceUrl { get; set; }

        public DateTime? LastIndexedUtc { get; set; }
    }
}
