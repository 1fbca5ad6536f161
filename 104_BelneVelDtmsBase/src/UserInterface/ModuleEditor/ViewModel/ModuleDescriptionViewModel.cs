/*
 * A catalog entry describing a module or a submodule. It holds the module's id, order number,
 * category and slot list on top of the display name and description it inherits. Chained
 * constructors ensure every instance starts with an empty Subslots list.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    public class ModuleDescriptionViewModel : DescriptableEntry
    {
        string category;

        /// <summary>
        /// The other constructors chain here with false, so only this constructor can create a
        /// submodule entry.
        /// </summary>
        public ModuleDescriptionViewModel(bool isSubmodule = false)
        {
            Subslots = new List<SlotDescription>();
            IsSubmodule = isSubmodule;
        }

        public ModuleDescriptionViewModel(string id, string displayName) : this(false)
        {
            Id = id;
            DisplayName = displayName;
        }

        public ModuleDescriptionViewModel(string id, string displayName, string orderNumber) : this(id, displayName)
        {
            OrderNumber = orderNumber;
        }

        public string Category
        {
            get { return category; }
            // A null or empty value is stored as the Miscellaneous resource. A Category that is
            // never assigned stays null.
            set
            {
                category = value;
                if (string.IsNullOrEmpty(category))
                {
                    category = Resources.Resources.Miscellaneous;
                }
            }
        }

        public string Id { get; set; }

        public bool IsSubmodule { get; set; }

        public string OrderNumber { get; set; }

        public List<SlotDescription> Subslots { get; private set; }

        public object Tag { get; set; }
    }
}
