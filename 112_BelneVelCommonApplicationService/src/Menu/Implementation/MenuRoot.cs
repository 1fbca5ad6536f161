/*
 * Defines a named top-level menu and how it is merged. Configuration fills InternalRootElements
 * and MenuIncludes, and reading RootElements turns them into a working list. Merge then copies in
 * clones of included roots, merging those roots first, and folds together elements that share an
 * ElementId or a display resource key. It merges folders recursively, clears the raw arrays and
 * repairs Parent links. A three-state flag detects include cycles. After merging, the provider
 * sorts the tree, UpdateState refreshes enabled and checked state from the root down, and
 * TryGetChildByPath looks up elements by ID path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

using Syritia.Components;

using BelneVel.Common.Configuration;
using BelneVel.Common.Startup;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// Represents the root of a menu, so that it can be overlayed with predefined menus
    /// </summary>
    [XmlRoot("MenuRoot")]
    public class MenuRoot : DisplayElementImpl, IMenuRoot
    {
        /// <summary>
        /// Tracks the merge progress of this root. Seeing Merging again during a merge means an
        /// include led back to this root.
        /// </summary>
        private enum MergeState
        {
            NotStarted,
            Merging,
            Completed
        }

        private const string mainMenuSystemName = "MainMenu";

        private IList<IMenuElement> rootElements;
        private MergeState mergeState;
        private MenuElementImpl[] internalRootElements;
        private MenuInclude[] menuIncludes;

        #region Properties

        /// <inheritdoc />
        [XmlIgnore]
        public IList<IMenuElement> RootElements
        {
            get
            {
                // The list is built once from the deserialized array. MergeChildren later clears
                // it and fills it again, and sets the array to null.
                if (this.rootElements == null)
                {
                    this.rootElements = this.internalRootElements != null ? new List<IMenuElement>(this.internalRootElements) : new List<IMenuElement>();
                }
                return this.rootElements;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public bool IsContextMenu
        {
            // Only the root named "MainMenu" counts as the main menu. Every other SystemName,
            // including null, counts as a context menu.
            get { return this.SystemName != mainMenuSystemName; }
        }

        #endregion Properties
        #region Menu handling

        /// <inheritdoc />
        public void UpdateState()
        {
            // Root elements have no parent condition, so each starts from true.
            foreach (MenuElementImpl element in this.RootElements)
            {
                element.UpdateState(true);
            }
        }

        /// <inheritdoc />
        public bool TryGetChildByPath(string elementPath, string seperator, out IMenuElement menuElement)
        {
            menuElement = null;

            if (string.IsNullOrWhiteSpace(elementPath))
            {
                return false;
            }

            // Empty segments are dropped, so "File//Open/" split on "/" becomes ["File", "Open"],
            // and a path made only of separators gives an empty array and returns false.
            string[] pathParts = elementPath.Split(new[] { seperator }, StringSplitOptions.RemoveEmptyEntries);

            return TryGetChildByPath(pathParts, out menuElement);
        }

        /// <inheritdoc />
        public bool TryGetChildByPath(string[] elementIDs, out IMenuElement menuElement)
        {
            menuElement = null;

            // An empty ID array fails straight away and never reads RootElements.
            if (!elementIDs.Any())
            {
                return false;
            }

            IList<IMenuElement> elements = RootElements;

            foreach (string elementId in elementIDs)
            {
                if (elements == null)
                {
                    menuElement = null;
                    break;
                }

                // Each segment is matched against ElementId without regard to case, and the first
                // match at that level wins.
                IMenuElement element = elements.FirstOrDefault(e => e.ElementId.Equals(elementId, StringComparison.OrdinalIgnoreCase));

                if (element == null)
                {
                    menuElement = null;
                    break;
                }

                menuElement = element;
                // Once an item (not a folder) is reached, a further segment ends the loop and the
                // lookup fails.
                elements = element.IsFolder ? (element as IMenuFolder)?.Children : null;
            }

            // Success means every segment matched. For example, "File/Open" succeeds when File is
            // a folder containing Open, while "File/Open/Extra" fails when Open is an item.
            return menuElement != null;
        }

        /// <inheritdoc />
        public override void Check()
        {
            base.Check();
            foreach (var child in this.RootElements)
            {
                ((MenuElementImpl)child).Check();
            }
        }
        #endregion Menu handling
        #region Configuration

        /// <inheritdoc />
        public override void Validate()
        {
            // SystemName is required because the provider uses it as the dictionary key. The
            // display key, the elements and the includes may all be absent.
            base.Validate();
            ConfigurationHelpers.CheckStringProperty(this, "SystemName");
            ConfigurationHelpers.CheckOptionalStringProperty(this, "DisplayNameResourceKey");
            // Note: InternalRootElements can be null.
            ConfigurationHelpers.ValidateChildConfigurationArray(this, "InternalRootElements", true);
            ConfigurationHelpers.ValidateChildConfigurationArray(this, "MenuIncludes", true);
            this.IsValid = true;
        }
        #endregion Configuration
        #region XML Serialization

        /// <summary />
        public MenuRoot()
        { }

        /// <summary />
        public MenuRoot(string systemName, string displayName)
            : base(systemName, displayName)
        { }

        [XmlElement(ElementName = "MenuItem", Type = typeof(MenuItemImpl))]
        [XmlElement(ElementName = "MenuFolder", Type = typeof(MenuFolderImpl))]
        [Description("The children of the folder in order of appearance")]
        public MenuElementImpl[] InternalRootElements
        {
            get { return this.internalRootElements; }
            set { this.internalRootElements = value; }
        }

        /// <inheritdoc />
        [XmlElement(ElementName = "Include", Type = typeof(MenuInclude))]
        [Description("A reference to a root menu that is included here")]
        public MenuInclude[] MenuIncludes
        {
            get { return this.menuIncludes; }
            set { this.menuIncludes = value; }
        }
        #endregion XML Serialization

        #region General menu handling

        internal override void UpdateLocalizedProperties()
        {
            base.UpdateLocalizedProperties();

            foreach (IMenuElement element in this.RootElements)
            {
                ((MenuElementImpl)element).UpdateLocalizedProperties();
            }
        }

        internal override void AttachManager(MenuProviderImpl manager)
        {
            base.AttachManager(manager);

            foreach (var child in this.RootElements)
            {
                ((MenuElementImpl)child).AttachManager(manager);
            }
        }

        internal void SortChildren()
        {
            ((List<IMenuElement>)this.RootElements).Sort();
            foreach (IMenuElement element in this.RootElements)
            {
                MenuFolderImpl folder = element as MenuFolderImpl;
                if (folder != null)
                {
                    folder.SortChildren();
                }
            }
        }
        #endregion General menu handling
        #region Merging

        internal void Merge()
        {
            // The state is set to Merging before any recursion, so if an included root leads back
            // to this one, the nested call reaches the Merging case and throws.
            switch (this.mergeState)
            {
                case MergeState.NotStarted:
                    this.mergeState = MergeState.Merging;
                    MergeChildren(null);
                    UpdateParents();
                    this.mergeState = MergeState.Completed;
                    break;
                case MergeState.Merging:
                    throw new InvalidOperationException(string.Format("Cyclic menu include detected for MenuRoot \"{0}\"!", this.ToString()));
                case MergeState.Completed:
                    // A second merge request is only logged, and the tree is left as it is.
                    this.manager.Trace.WriteLine(TraceEventType.Error, "MenuRoot \"{0}\" is attempted to be merged more than once!", this.ToString());
                    break;
            }
        }

        internal bool IsMerged
        {
            get { return this.mergeState == MergeState.Completed; }
        }

        /// <summary>
        /// Merges two sets of menu elements together using the merging rules.
        /// </summary>
        private void MergeChildren(MenuFolderImpl menuFolder)
        {
            // One method handles both levels: null means this root's own element list and
            // includes, otherwise the given folder's.
            IList<IMenuElement> elements = menuFolder != null ? menuFolder.Children : RootElements;
            MenuInclude[] includes = menuFolder != null ? menuFolder.MenuIncludes : this.MenuIncludes;

            // run through the reference nodes, merge in the children of the reference to a local right now.
            if (includes != null && includes.Length > 0)
            {
                foreach (MenuInclude include in includes)
                {
                    // The indexer throws for an unknown name. The referenced root is merged first
                    // so that its elements, including anything it pulls in from its own includes,
                    // are final before they are cloned.
                    MenuRoot referenceMenu = (MenuRoot)this.manager[include.MenuName];
                    if (!referenceMenu.IsMerged)
                    {
                        referenceMenu.Merge();
                    }
                    foreach (IMenuElement element in referenceMenu.RootElements)
                    {
                        // Clones are added, so the included root keeps its own elements and each
                        // place that includes it gets separate objects.
                        elements.Add((IMenuElement)((ICloneable)element).Clone());
                    }
                }
                // Includes are cleared once they are resolved, so a later MergeChildren on the
                // same folder does not add the referenced elements a second time.
                if (menuFolder != null)
                {
                    menuFolder.MenuIncludes = null;
                }
                else
                {
                    this.menuIncludes = null;
                }
            }

            // Now run through the elements of this tree, operate the ones that are processable.
            List<MenuElementImpl> elementsTemp = new List<MenuElementImpl>();
            // Elements are taken in list order, and the first one with a given identity becomes
            // the target for every later element that matches it.
            foreach (MenuElementImpl element in elements)
            {
                MenuFolderImpl folder = element as MenuFolderImpl;

                MenuFolderImpl subFolder = null;

                // Find a menu element to merge with.
                MenuElementImpl firstFitElement = FindMenuElement(elementsTemp, element);

                // Only elements kept here go on into elementsTemp. Matched sources are dropped
                // after their content moves into the target.
                if (firstFitElement == null)
                {
                    // If an element cannot be found we'll just copy it.
                    elementsTemp.Add(element);

                    // If the element is a folder it has to be handled since it might have children
                    // which itself are utilized for merging.
                    subFolder = folder;
                }
                else
                {
                    firstFitElement.CheckConsistentElementId(element);

                    // If we could find an element we have to check if we could execute any of the merging rules.
                    MenuFolderImpl targetFolder = firstFitElement as MenuFolderImpl;

                    // Only two folders can be combined. An item that collides with any element by
                    // ID or resource key makes the configuration invalid.
                    if (folder == null || targetFolder == null)
                    {
                        throw new InvalidConfigFileException(string.Format("MenuManager: The menu elements \"{0}\" and \"{1}\" in menu \"{2}\" cannot be merged!", element, firstFitElement, this));
                    }

                    // Rule #1:
                    // If a resource key is set in the source element overwrite the target element setting.
                    // The anchor element will be the target element name.
                    if (!string.IsNullOrEmpty(element.DisplayNameResourceKey))
                    {
                        firstFitElement.DisplayNameResourceKey = element.DisplayNameResourceKey;
                    }

                    // Rule # 2:
                    // the merge order value of the target will be OVERWRITTEN by the merge order value of the source element if the source element has
                    // a non-default value. 
                    if (element.MergeOrder != int.MaxValue)
                    {
                        // int.MaxValue is treated as "not set". For example, a source order of 20
                        // replaces the target's order, while a source left at int.MaxValue keeps
                        // the target's value.
                        firstFitElement.MergeOrder = element.MergeOrder;
                    }

                    // Rule #3:
                    // Merge the child nodes of the source element into the found element; they are merged recursively afterwards.

                    // merge children
                    foreach (var child in folder.Children)
                    {
                        // These children are appended without checking for duplicates. The
                        // recursive MergeChildren on targetFolder below folds any duplicates
                        // together again.
                        targetFolder.Children.Add(child);
                    }

                    // merge conditions
                    if (folder.HasConditions)
                    {
                        MergeFolderConditions(targetFolder, folder);
                    }
                    // merge includes
                    if (folder.MenuIncludes != null)
                    {
                        // The source's includes come before the target's, and the recursive call
                        // below resolves them inside the target folder.
                        targetFolder.MenuIncludes = MenuProviderImpl.MergeIncludes(folder.MenuIncludes, targetFolder.MenuIncludes);
                    }
                    // The target is merged again even if it was merged earlier, because it may now
                    // hold new children or includes. Children that are already unique just pass
                    // through again.
                    subFolder = targetFolder;
                }

                // merge source with children (if any):
                if (subFolder != null)
                {
                    MergeChildren(subFolder);
                }
            }

            // The deduplicated elements replace the list's contents in place, so the list object
            // stays the same one the folder or root exposes.
            elements.Clear();

            foreach (MenuElementImpl element in elementsTemp)
            {
                elements.Add(element);
            }
            if (menuFolder == null)
            {
                // The raw array is cleared so the merged list is the only remaining source of
                // elements.
                this.internalRootElements = null;
            }
            else
            {
                menuFolder.InternalChildren = null;
            }
        }

        /// <summary>
        /// Joins two condition sets without duplicates, keeping the target's order. For example,
        /// target [A, B] and source [B, C] give [A, B, C]. A target with no conditions gets a
        /// shallow copy of the source array, not the same array.
        /// </summary>
        private void MergeFolderConditions(MenuFolderImpl target, MenuFolderImpl source)
        {
            if (!target.HasConditions)
            {
                target.Conditions = (StateCondition[])source.Conditions.Clone();
                return;
            }
            var cl = new List<StateCondition>(target.Conditions);
            // No duplicates!
            foreach (var c in source.Conditions)
            {
                if (!cl.Contains(c))
                {
                    cl.Add(c);
                }
            }
            target.Conditions = cl.ToArray();
        }

        /// <inheritdoc />
        public override string ElementIdPath
        {
            get { return this.ElementId; }
        }

        /// <summary>
        /// Merging moves children between folders and adds clones from other roots, so each
        /// element's Parent is set again from the final tree.
        /// </summary>
        private void UpdateParents()
        {
            foreach (MenuElementImpl element in RootElements)
            {
                RecUpdateParent(element, this);
            }
        }

        private void RecUpdateParent(MenuElementImpl element, IDisplayElement parent)
        {
            element.Parent = parent;
            IMenuFolder folder = element as IMenuFolder;
            if (folder != null)
            {
                foreach (MenuElementImpl child in folder.Children)
                {
                    RecUpdateParent(child, folder);
                }
            }
        }

        /// <summary>
        /// Returns the first element that matches either by ElementId, compared with case, or by a
        /// non-empty DisplayNameResourceKey, compared without case. Empty keys never cause a match.
        /// </summary>
        private static MenuElementImpl FindMenuElement(IEnumerable<MenuElementImpl> menuElements, MenuElementImpl search)
        {
            string searchId = search.ElementId;
            foreach (MenuElementImpl element in menuElements)
            {
                // This runs before the resource-key test, so when one element matches by ID and
                // another by key, the first one in the list wins.
                if (searchId.Equals(element.ElementId, StringComparison.InvariantCulture))
                {
                    return element;
                }
                if (!string.IsNullOrEmpty(search.DisplayNameResourceKey)
                    && !string.IsNullOrEmpty(element.DisplayNameResourceKey)
                    && search.DisplayNameResourceKey.Equals(element.DisplayNameResourceKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    return element;
                }
            }
            return null;
        }
        #endregion Merging
    }
}
