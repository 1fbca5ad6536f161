// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System;

namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>A source the catalogue reads its items from.</summary>
    public partial class Source
    {
        public Guid ID { get; set; }
    }
}
