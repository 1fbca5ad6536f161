/*
 * Fixed-name list node that shows a cell's subroutine list in the product view, with its own icon
 * and tooltip and no renaming.
 */
using System.Drawing;

using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms;

namespace BelneVel.TreeViews.Nodes.ProductView
{
    using Image = System.Drawing.Image;

    internal class CellSubroutinesNode : DomainObjectsListNode
    {
        private StringWrapper obj;

        public CellSubroutinesNode(IDomainObject cell, NodeObject parentNode, IDomainObjectList domainObjectsList)
            : base(cell, parentNode, domainObjectsList)
        {
        }

        /// <summary>
        /// The wrapper is built once from the display name and cached, so Object stays the same
        /// instance and never exposes the cell itself.
        /// </summary>
        public override object Object => obj ?? (obj = new StringWrapper(DisplayName));

        public override bool AllowRename => false;

        public override string DisplayName
        {
            get => Resources.CellSubroutines;
            // Values are ignored because the name always comes from resources.
            set {}
        }

        public override object Image => Resources.CellSubroutinesIcon;

        public override string ImageName => "Resources.CellSubroutinesIcon";

        public override string ToolTipText => Resources.CellSubroutinesToolTip;
    }
}
