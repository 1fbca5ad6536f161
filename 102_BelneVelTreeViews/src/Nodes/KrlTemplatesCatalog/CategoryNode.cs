/*
 * Shows one category of templates as a node whose text is looked up in the provider's common
 * resources; one TemplateNode child is created per template, in list order, when the node is
 * built.
 */
using System.Collections.Generic;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Templates;

namespace BelneVel.TreeViews.Nodes.KrlTemplatesCatalog
{
    /// <summary>
    /// The tree node of a category (as part of the VirtualKrlTemplatesCatalog tree).
    /// </summary>
    internal class CategoryNode : LandaliaTreeBaseNode
    {
        public CategoryNode(IStructureProvider provider, string title, IList<ITemplate> templates) : base(provider)
        {
            Title = title;
            Templates = templates;

			LoadChildren();
        }

        public override string DisplayName
        {
            get { return Translate(Title); }
        }

        public override object Image
        {
            get { return Resources.TreeFolderIcon; }
        }

        public override string ImageName
        {
            get { return "TreeFolder.ico"; }
        }

        public override object Object
        {
            get { return DisplayName; }
        }

        public IList<ITemplate> Templates { get; private set; }

        public string Title { get; private set; }

		#region Privat

		private void LoadChildren()
		{
		    foreach (var template in Templates)
		    {
		        var node = new TemplateNode(Provider, template);
                InnerList.Add(node);
		    }
		}

	    /// <summary>
	    /// Returns null or empty keys unchanged, and falls back to the key itself when the lookup
	    /// yields null or empty text, so an untranslated category still shows its raw title.
	    /// </summary>
	    private string Translate(string resourceKey)
	    {
	        if (string.IsNullOrEmpty(resourceKey)) return resourceKey;

	        string altResult = Provider.CommonResources.GetString(resourceKey);
	        if (!string.IsNullOrEmpty(altResult)) return altResult;

	        return resourceKey;
	    }

		#endregion
    }
}
