// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>A collection shown in the catalogue.</summary>
    public partial class Collection
    {
        public Guid ID { get; set; }
    }
}
