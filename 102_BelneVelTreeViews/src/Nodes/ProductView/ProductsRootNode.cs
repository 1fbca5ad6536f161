/*
 * Root of the product view: shows the cell's paths node and subroutines node, then one ProductNode
 * per product of the cell. When a cell is announced, the root subscribes to the cell's product
 * list and refreshes, and later product additions and removals are mirrored into the child list by
 * index. Without a cell, the tree stays empty and is named only by the view name.
 */
using System.ComponentModel;
using System.Globalization;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms;
using BelneVel.Atoms.Product;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    internal class ProductsRootNode : LandaliaTreeBaseRootNode
    {
        private CellSubroutinesNode subroutinesNode;
        private CellPathsNode cellPathsNode;
        private IDomainObjectList<IProduct> products;

        public ProductsRootNode(IStructureProvider structureProvider, IProject project)
            : base(structureProvider, project)
        {
        }

        public override string DisplayName
        {
            get
            {
                return Cell != null
                    ? string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", DefaultNameAttribute.GetValue(Cell, CultureInfo.CurrentUICulture), Resources.ProductViewName)
                    : Resources.ProductViewName;
            }
        }

        /// <summary>
        /// Loaded lazily from Cell and then cached, so a cell must be present on first access.
        /// </summary>
        public IDomainObjectList<IProduct> Products
        {
            get
            {
                if (products == null)
                {
                    products = Cell.Products;
                }

                return products;
            }
        }

        protected override void AnnounceCell(ICell cell)
        {
            base.AnnounceCell(cell);
            // Subscribed before the refresh so that later product changes reach
            // OnProductsListChanged.
            Products.ListChanged += OnProductsListChanged;

            RefreshNode(false);
        }

        protected override void UpdateInnerList()
        {
            InnerList.Clear();

            if (Cell == null)
            {
                return;
            }

            // The two fixed nodes are placed before any product.
            EnsureCellPathsNode();
            EnsureSubroutinesNode();

            // startIndex is the count after the fixed nodes, e.g. 2, so the first product is
            // inserted at index 2 and the next at 3.
            int startIndex = Count;
            foreach (IProduct product in Cell.Products)
            {
                AddProduct(product, Count - startIndex);
            }
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            // Checks the field, so a list that was never loaded is not loaded just to unsubscribe.
            if (products != null)
            {
                Products.ListChanged -= OnProductsListChanged;
            }
        }

        private void AddProduct(IDomainObject product, int index)
        {
            InnerList.Insert(index, new ProductNode(product, this));
        }

        private void EnsureSubroutinesNode()
        {
            // The node is created once and reused across rebuilds; the Contains check keeps it
            // from being added twice.
            if (subroutinesNode == null)
            {
                subroutinesNode = new CellSubroutinesNode(Cell, this, Cell.Subroutines);
            }

            if (!InnerList.Contains(subroutinesNode))
            {
                InnerList.Add(subroutinesNode);
            }
        }

        private void EnsureCellPathsNode()
        {
            if (cellPathsNode == null)
            {
                cellPathsNode = new CellPathsNode(Cell, this);
            }

            if (!InnerList.Contains(cellPathsNode))
            {
                InnerList.Add(cellPathsNode);
            }
        }

        private void OnProductsListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
            case ListChangedType.ItemAdded:
                AddProduct(Products[e.NewIndex], e.NewIndex);
                goto case ListChangedType.ItemChanged;

            case ListChangedType.ItemDeleted:
                InnerList.RemoveAt(e.NewIndex);
                goto case ListChangedType.ItemChanged;

            case ListChangedType.ItemChanged:
                OnListChanged(this, e);
                break;

            default:
                // Resets and other change types rebuild the node instead of patching single items.
                RefreshNode();
                break;
            }
        }
    }
}
