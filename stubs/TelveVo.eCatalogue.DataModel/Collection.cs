// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>A collection shown in the catalogue.</summary>
    public partial class Collection
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string LocalizedName { get; set; }

        public string Description { get; set; }

        public CollectionType CollectionType { get; set; }

        public bool IsSystemCollection { get; set; }

        public Source Source { get; set; }

        public Guid SourceId { get; set; }

        public bool IsSubcollection { get; set; }

        public CollectionRole Role { get; set; }

        public int IndexInList { get; set; }

        public bool IsGroupingExpanded { get; set; }
    }
}
