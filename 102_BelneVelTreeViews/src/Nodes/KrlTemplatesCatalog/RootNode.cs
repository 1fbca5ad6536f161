/*
 * Builds a template tree once, in the constructor: the templates returned for a new
 * InsertionContext are grouped by category, and each group becomes a CategoryNode under this root.
 */
using System.Linq;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Templates;

namespace BelneVel.TreeViews.Nodes.KrlTemplatesCatalog
{
    /// <summary>
    /// The root node of the KRL Template tree with group nodes as childs under it.
    /// </summary>
	internal class RootNode : LandaliaTreeBaseRootNode
	{
        public RootNode(IStructureProvider structureProvider, ICatalog catalog, ITemplateManager templateManager)
            : base(structureProvider)
		{
            Catalog = catalog;
            TemplateManager = templateManager;

            LoadChildren();
        }

        public ICatalog Catalog { get; set; }

        public override string DisplayName
        {
            get { return "MyVirtualKrlTemplatesCatalog"; }
        }

        public override object Object
        {
            get { return Catalog; }
        }

        public ITemplateManager TemplateManager { get; set; }

        #region Overrides of LandaliaTreeBaseRootNode

		/// <summary>
		/// Left empty so the children built in the constructor are never rebuilt; later template
		/// changes do not reach this tree.
		/// </summary>
		protected override void UpdateInnerList()
		{
			// do for nothing here (einmalige Generierung des Baums)
		}

		#endregion

        private void LoadChildren()
        {
            // GroupBy keeps categories in the order of their first template, so the nodes appear
            // in that order rather than sorted.
            var groups = TemplateManager.GetTemplates(new InsertionContext()).GroupBy(t => t.Category);

            foreach (var group in groups)
            {
                var name = group.Key;
                var node = new CategoryNode(Provider, name, group.ToList());
                InnerList.Add(node);
            }
        }
    }
}
