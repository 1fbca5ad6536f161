using System.ComponentModel;
using BelneVel.Atoms.Product;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a product wrapper for a property grid.
    /// </summary>
    public class ProductWrapper : NamedDomainObjectWrapper<IProduct>
    {
        /// <summary>
        /// Provides a constructor for a product wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Defines the origin object that shall be wrapped.
        /// </param>
        public ProductWrapper(IProduct originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Identifies the product.
        /// </summary>
        [Browsable(false)]
        public string Identifier
        {
            get
            {
                // The identifier is hidden from the grid but can still be read and written through
                // the wrapper.
                return OriginalObject.Identifier;
            }

            set
            {
                // Every assignment raises the change flag, even when the identifier is the same.
                WVPropertyGridStatics.Changes = true;
                OriginalObject.Identifier = value;
            }
        }
    }
}
