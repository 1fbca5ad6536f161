/*
 * A structure provider for a template catalog tree. A catalog is mapped to a RootNode, while all
 * other objects go to the base provider. The last constructed instance is published through the
 * static Instance until that instance is disposed. GetAllTemplates collects the template nodes
 * found directly under the root's category nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CoreUtil.Configuration;
using BelneVel.Templates;
using BelneVel.TreeViews.Nodes.KrlTemplatesCatalog;
using TemplateNode = BelneVel.TreeViews.Nodes.KrlTemplatesCatalog.TemplateNode;

namespace BelneVel.TreeViews.StructureProviders
{
    /// <summary>
    /// Catalog views never create a project root; the root comes from CreateNodeObject instead.
    /// </summary>
    public class KrlTemplatesCatalogProvider : LandaliaTreeBaseViewProvider
    {
        private IContainer components;

        public KrlTemplatesCatalogProvider()
        {
            // Each new provider replaces any earlier one in Instance.
            Instance = this;
        }

        public static KrlTemplatesCatalogProvider Instance { get; private set; }

        public override object GetObject(NodeObject nodeObj)
        {
            // For the root node, its own object is returned directly instead of going through the
            // base lookup.
            return (nodeObj is RootNode) ? nodeObj.Object : base.GetObject(nodeObj);
        }

        /// <summary>
        /// Walks exactly two levels, categories and then templates; templates nested deeper, or
        /// placed directly under the root, are not collected.
        /// </summary>
        internal static IList<TemplateNode> GetAllTemplates(RootNode root)
        {
            var result = new List<TemplateNode>();
            if (root == null)
            {
                // A null root yields an empty list rather than null.
                return result;
            }

            foreach (var category in root.Children.OfType<CategoryNode>())
            {
                result.AddRange(category.Children.OfType<TemplateNode>());
            }

            return result;
        }

        /// <summary>A catalog view is rooted at its catalog, never at a project.</summary>
        internal override Nodes.LandaliaTreeBaseRootNode CreateRootNode(IProject project) => null;

        protected override void Clean()
        {
            // Events are unregistered before the base clean-up runs.
            RegisterEvents(false);
            base.Clean();
        }

        protected override NodeObject CreateNodeObject(object obj)
        {
            var catalog = obj as ICatalog;
            if (catalog != null)
            {
                // The new root is also stored in the RootNode property so it stays reachable after
                // creation.
                RootNode = new RootNode(this, catalog, GetService<ITemplateManager>(false));
                return RootNode;
            }

            return base.CreateNodeObject(obj);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Instance is cleared on dispose, even if a newer provider has since replaced it.
                Instance = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
