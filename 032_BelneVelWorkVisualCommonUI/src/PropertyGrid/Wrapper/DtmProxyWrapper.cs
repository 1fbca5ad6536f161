/*
 * Presents an IDtmProxy in the property grid as plain properties read straight from the proxy;
 * Notes is the only one that can be written back. Bus categories are turned into small objects
 * whose text is the category name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Fdt.Container;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    public class DtmProxyWrapper : Wrapper<IDtmProxy>
    {
        public DtmProxyWrapper(IDtmProxy originalObject)
            : base(originalObject)
        {
        }

        public string DisplayName
        {
            get { return OriginalObject.Name; }
        }

        public string Address
        {
            get { return OriginalObject.BusAddress; }
        }

        public BusCategory[] BusCategories
        {
            get
            {
                // Each bus category becomes a BusCategory that holds only its name, so the grid
                // lists the names; an empty source gives an empty array.
                var ret = new List<BusCategory>(OriginalObject.BusCategories.Select(bus => new BusCategory(bus.BusCategoryName)));
                return ret.ToArray();
            }
        }

        public string Notes
        {
            get { return OriginalObject.Notes; }
            set { OriginalObject.Notes = value; }
        }

        public string OriginalName
        {
            get { return OriginalObject.OriginalName; }
        }

        public DtmState State
        {
            get { return OriginalObject.DtmState; }
        }

        public string Vendor
        {
            get { return OriginalObject.Vendor; }
        }

        public string Version
        {
            get { return OriginalObject.Version; }
        }

        /// <summary>
        /// Wraps one category name; ToString returns it unchanged, and that is the text the grid
        /// shows for each array element.
        /// </summary>
        public class BusCategory
        {
            readonly string originalString;
            public BusCategory(string originalString)
            {
                this.originalString = originalString;
            }

            public override string ToString()
            {
                return originalString;
            }
        }
    }
}
