// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.eCatalogue.DataModel.Data.Entities
{
    /// <summary>An item of the catalogue.</summary>
    public class Item
    {
        public string VCID { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Tags { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public bool IsDeprecated { get; set; }

        public string LocalFilePath { get; set; }

        public string ImageUri { get; set; }

        public string ThumbnailUri { get; set; }

        public string ImageCachedPath { get; set; }

        public string ThumbnailCachedPath { get; set; }

        public List<Property> Properties { get; set; } = new List<Property>();
    }
}
