/*
 * Keeps template groups and templates in two lists, and each template holds a reference to its
 * group, which is how RemoveGroup finds the templates to drop. There is at most one group per
 * type, while templates may repeat. Listeners get GroupsChanged and TemplateListChanged, with no
 * detail of what changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// The template registry of the element editor: groups by group type, templates in the order
    /// added; each change raises GroupsChanged or TemplateListChanged.
    /// </summary>
    internal class VMTemplateManager : IVMTemplateManager
    {
        private readonly List<VMTemplateGroup> groups = new List<VMTemplateGroup>();
        private readonly List<VMTemplate> templates = new List<VMTemplate>();

        public IList<VMTemplateGroup> Groups
        {
            // A read-only view over the live list, so later additions and removals show through
            // it, but callers cannot change it.
            get { return groups.AsReadOnly(); }
        }

        public IList<VMTemplate> Templates
        {
            get { return templates.AsReadOnly(); }
        }

        public event EventHandler GroupsChanged;

        public event EventHandler TemplateListChanged;

        public void AddGroup(VMTemplateGroupTypes type, string displayName)
        {
            // Replaces any group of the same type. Example: adding a group type twice drops the
            // first group and its templates, raising TemplateListChanged if any templates went,
            // then GroupsChanged; GroupsChanged is raised again for the new group.
            RemoveGroup(type);
            groups.Add(new VMTemplateGroup(type, displayName));
            OnChanged(GroupsChanged);
        }

        /// <summary>
        /// Removes the group and the templates in it.
        /// </summary>
        public void RemoveGroup(VMTemplateGroupTypes type)
        {
            var group = groups.FirstOrDefault(g => g.Type == type);
            if (group == null)
            {
                return;
            }

            // Templates go before the group, so TemplateListChanged listeners still see the group
            // in Groups.
            if (templates.RemoveAll(t => t.Group == group) > 0)
            {
                OnChanged(TemplateListChanged);
            }
            groups.Remove(group);
            OnChanged(GroupsChanged);
        }

        /// <summary>
        /// The group must have been added before.
        /// </summary>
        public void AddTemplate(VMTemplateGroupTypes groupType, VMTemplateTypes type, string displayName, Image displayImage, string templatePath)
        {
            var group = groups.FirstOrDefault(g => g.Type == groupType);
            if (group == null)
            {
                throw new ArgumentException("No template group " + groupType, "groupType");
            }

            templates.Add(new VMTemplate(group, type, displayName, displayImage, templatePath));
            OnChanged(TemplateListChanged);
        }

        public void RemoveTemplate(VMTemplateTypes type)
        {
            // Removes every template of this type in all groups; no event is raised when none
            // matched.
            if (templates.RemoveAll(t => t.Type == type) > 0)
            {
                OnChanged(TemplateListChanged);
            }
        }

        private void OnChanged(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
