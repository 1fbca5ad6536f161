using System;
using System.ComponentModel;
using System.Windows.Data;
using BelneVel.WorkVisualCommonUI.TreeList;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>A cell of the save-as dialog's tree, holding its controllers as checkable children.</summary>
    public class CellNode : CheckableHierarchicalItemBase
    {
        private readonly string cellName;

        private ICollectionView childrenCollectionView;

        /// <summary>Initializes a new instance of the <see cref="CellNode" /> class.</summary>
        /// <param name="cellName">The name of the cell.</param>
        /// <param name="cellId">The id of the cell.</param>
        /// <param name="isOnlineCell">Whether the cell's controllers are online sources.</param>
        public CellNode(string cellName, string cellId, bool isOnlineCell)
        {
            this.cellName = cellName;
            this.CellId = cellId;
            this.IsOnlineCell = isOnlineCell;
        }

        /// <summary>Gets the id of the cell.</summary>
        public string CellId { get; private set; }

        /// <summary>Gets a value indicating whether the cell's controllers are online sources.</summary>
        public bool IsOnlineCell { get; private set; }

        /// <inheritdoc />
        public override string DisplayName => this.cellName;

        /// <summary>A cell is a root node.</summary>
        public override CheckableHierarchicalItemBase CheckableParent
        {
            get => null;

            protected set => throw new InvalidOperationException("A cell has no parent.");
        }

        /// <summary>Gets the view of the controllers, showing the visible ones only.</summary>
        public ICollectionView ChildrenCollectionView
        {
            get
            {
                if (this.childrenCollectionView == null)
                {
                    this.childrenCollectionView = CollectionViewSource.GetDefaultView(this.CheckableChildren);
                    this.childrenCollectionView.Filter = item => item is CheckableHierarchicalItemBase node && node.IsVisible;
                }

                return this.childrenCollectionView;
            }
        }
    }
}
