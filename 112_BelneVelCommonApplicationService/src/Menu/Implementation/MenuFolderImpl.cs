/*
 * Defines the menu folder node, which holds an ordered list of child items and subfolders,
 * optional state conditions and optional includes of other root menus. XML deserialization fills
 * InternalChildren, Conditions and MenuIncludes, and reading Children later turns the array into
 * the working list. After a MenuRoot merge, that list holds everything. Validate, AttachManager,
 * Check, UpdateLocalizedProperties, UpdateState and SortChildren each handle the folder and then
 * recurse into its children, so a call on a root reaches the whole tree. UpdateState works out
 * enabled state from the bottom up: a folder ends up enabled only when its conditions hold and at
 * least one child is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using BelneVel.Common.ApplicationServices.GlobalState;
using BelneVel.Common.Configuration;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// Represents a submenu with items and with additional functionality for menusystem
    /// </summary>
    [XmlRoot("MenuFolder")]
    public class MenuFolderImpl : MenuElementImpl, IMenuFolder
    {
        /// <summary>
        /// The deserialized child array, used only to seed the Children list the first time it is
        /// read. MenuRoot clears it after merging.
        /// </summary>
        private MenuElementImpl[] internalChildren;
        private MenuInclude[] menuIncludes;
        private IList<IMenuElement> children;
        private StateCondition[] conditions;

        #region Properties

        /// <inheritdoc />
        [XmlIgnore]
        public IList<IMenuElement> Children
        {
            get
            {
                // The list is built once, from whatever InternalChildren holds at that moment, and
                // is always a List, which SortChildren relies on when it casts. Later assignments
                // to InternalChildren do not change a list that already exists.
                if (this.children == null)
                {
                    this.children = this.internalChildren != null ? new List<IMenuElement>(this.internalChildren) : new List<IMenuElement>();
                }
                return this.children;
            }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public bool HasConditions
        {
            // A null array and an empty array both mean "no conditions", so callers never need to
            // check for null themselves.
            get { return this.conditions != null && this.conditions.Length > 0; }
        }

        [XmlElement(ElementName = "Condition", Type = typeof(StateCondition))]
        [Description("The required conditions for this folder to be enabled")]
        public StateCondition[] Conditions
        {
            get { return this.conditions; }
            set { this.conditions = value; }
        }

        #endregion Properties

        /// <summary>
        /// Sorts by the ordering the elements themselves define, then recurses only into children
        /// that are MenuFolderImpl instances, so items end the recursion.
        /// </summary>
        internal void SortChildren()
        {
            ((List<IMenuElement>)this.Children).Sort();
            foreach (IMenuElement child in this.Children)
            {
                MenuFolderImpl subfolder = child as MenuFolderImpl;
                if (subfolder != null)
                {
                    subfolder.SortChildren();
                }
            }
        }

        public MenuFolderImpl()
        { }

        /// <summary />
        public MenuFolderImpl(string systemName, string displayName, bool isEnabled, int mergeOrder)
            : base(systemName, displayName, isEnabled, mergeOrder)
        { }

        /// <inheritdoc />
        public override object Clone()
        {
            MenuFolderImpl copy = new MenuFolderImpl();
            CopyMembers(copy);
            return copy;
        }

        /// <inheritdoc />
        protected override void CopyMembers(DisplayElementImpl copy)
        {
            base.CopyMembers(copy);

            // The copy gets deep clones of both the deserialized array and the working list, kept
            // separate, so a copy made before or after Children is first read keeps the same shape
            // as its source.
            MenuFolderImpl folderCopy = (MenuFolderImpl)copy;
            if (this.internalChildren != null)
            {
                folderCopy.internalChildren = new MenuElementImpl[this.internalChildren.Length];
                for (int i = 0; i < this.internalChildren.Length; ++i)
                {
                    folderCopy.internalChildren[i] = (MenuElementImpl)this.internalChildren[i].Clone();
                }
            }
            else
            {
                folderCopy.internalChildren = null;
            }
            // Each child is cloned through ICloneable, so clones of subfolders in turn clone their
            // own children, recursively.
            if (this.children != null)
            {
                folderCopy.children = new List<IMenuElement>();
                foreach (ICloneable child in this.children)
                {
                    folderCopy.children.Add((IMenuElement)child.Clone());
                }
            }
            else
            {
                folderCopy.children = null;
            }
            // These are plain array assignments, so the copy and the source share the same
            // MenuInclude and StateCondition arrays rather than holding copies.
            folderCopy.menuIncludes = this.menuIncludes;
            folderCopy.conditions = this.conditions;
        }

        [XmlElement(ElementName = "MenuItem", Type = typeof(MenuItemImpl))]
        [XmlElement(ElementName = "MenuFolder", Type = typeof(MenuFolderImpl))]
        [Description("The children of the folder in order of appearance")]
        public MenuElementImpl[] InternalChildren
        {
            get { return this.internalChildren; }
            set
            {
                // Setting Parent during deserialization lets each element resolve its parent chain
                // before any merge happens. MenuRoot.UpdateParents sets it again after merging.
                this.internalChildren = value;
                if (this.internalChildren != null)
                {
                    // Set the parent here, so that resource path resolution can be done from the leaf nodes up the tree
                    foreach (var item in this.internalChildren)
                    {
                        item.Parent = this;
                    }
                }
            }
        }

        /// <inheritdoc />
        [XmlElement(ElementName = "Include", Type = typeof(MenuInclude))]
        [Description("A reference to a root menu that is included here")]
        public MenuInclude[] MenuIncludes
        {
            get { return this.menuIncludes; }
            set { this.menuIncludes = value; }
        }

        /// <inheritdoc />
        public override bool IsFolder
        {
            get { return true; }
        }
        #region General menu handling

        internal override void UpdateState(bool parentConditionOk)
        {
            // Conditions are only evaluated while the parent's conditions still hold. Once a
            // parent fails, its whole subtree is passed false without any state lookups.
            bool conditionOk = parentConditionOk;
            if (this.HasConditions && conditionOk)
            {
                IGlobalStateProvider gsp = this.manager.GlobalStateProvider;
                foreach (StateCondition condition in this.conditions)
                {
                    IGlobalState state = gsp.GetState(condition.State, false);
                    // A state that is missing or has a null Value does not fail the condition.
                    // Only a known value that does not match its condition disables the folder.
                    // The first mismatch stops the loop.
                    if (state != null && state.Value != null && !condition.ResultMatches(state.Value.ToString()))
                    {
                        conditionOk = false;
                        break;
                    }
                }
            }

            // Update the children
            bool isEnabled = false;
            // Every child is updated, even when conditionOk is false, so items below a failed
            // condition also become disabled. The enumeration casts each child to MenuElementImpl.
            foreach (MenuElementImpl element in this.Children)
            {
                element.UpdateState(conditionOk);
                if (element.IsEnabled == true)
                {
                    isEnabled = true;
                }
            }
            // A folder is only enabled if at least one child is
            this.IsEnabled = isEnabled && conditionOk;
        }

        internal override void UpdateLocalizedProperties()
        {
            base.UpdateLocalizedProperties();

            foreach (IMenuElement element in this.Children)
            {
                ((MenuElementImpl)element).UpdateLocalizedProperties();
            }
        }

        /// <inheritdoc />
        public override void Check()
        {
            base.Check();
            foreach (var child in this.Children)
            {
                ((MenuElementImpl)child).Check();
            }
            // The conditions are checked through the manager's state provider, so this needs the
            // manager attached first. MenuProviderImpl calls AttachManager when it reads the
            // configuration, and Check runs later.
            if (this.HasConditions)
            {
                var gsp = this.manager.GlobalStateProvider;
                foreach (StateCondition cond in this.conditions)
                {
                    cond.CheckStateKnown(gsp);
                }
            }
        }

        internal override void AttachManager(MenuProviderImpl manager)
        {
            base.AttachManager(manager);

            foreach (var child in this.Children)
            {
                ((MenuElementImpl)child).AttachManager(manager);
            }
        }
        #endregion General menu handling
        #region Configuration

        /// <inheritdoc />
        public override void Validate()
        {
            base.Validate();
            // Note: InternalChildren can be null.
            ConfigurationHelpers.ValidateChildConfigurationArray(this, "InternalChildren", true);
            ConfigurationHelpers.ValidateChildConfigurationArray(this, "Conditions", true);
            if (this.HasConditions)
            {
                // Duplicates are found with StateCondition's own equality. The first repeated
                // condition raises a configuration error, so the loop never reaches the point of
                // marking the folder valid.
                HashSet<StateCondition> duplicateManager = new HashSet<StateCondition>();
                foreach (var cond in this.Conditions)
                {
                    if (duplicateManager.Contains(cond))
                    {
                        ConfigurationHelpers.ThrowConfigurationError(this, "Conditions", "Duplicate MenuFolder condition.");
                    }
                    duplicateManager.Add(cond);
                }
            }
            // This is reached only if the base validation, the child arrays and the duplicate
            // check all passed without throwing.
            this.IsValid = true;
        }
        #endregion Configuration
    }
}
