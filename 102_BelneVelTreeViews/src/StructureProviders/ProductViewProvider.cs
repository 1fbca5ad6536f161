/*
 * Supplies the product view's tree by creating a ProductsRootNode for the given project; the rest
 * comes from LandaliaTreeBaseViewProvider.
 */
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.ProductView;

namespace BelneVel.TreeViews.StructureProviders
{
    using Syritia.ObjectStore.Model;

    /// <summary>
    /// Is responsible for providing the product view structure provider.
    /// </summary>
    internal class ProductViewProvider : LandaliaTreeBaseViewProvider
    {
        /// <summary>
        /// Is responsible for returning the products root node.
        /// </summary>
        /// <returns>The products tree node.</returns>
        internal override LandaliaTreeBaseRootNode CreateRootNode(IProject project)
        {
            // A new root is built for each call, with this provider and the project passed in.
            var rootNode = new ProductsRootNode(this,project);
            return rootNode;
        }
    }
}
