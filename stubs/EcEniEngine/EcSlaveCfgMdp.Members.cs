// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace EcCore
{
    public partial class EcSlaveCfgMdp
    {
        /// <summary>The modules the slave's ESI device offers.</summary>
        public List<Module> Modules { get; } = new List<Module>();

        /// <summary>The slots of the slave.</summary>
        public List<Slot> Slots { get; } = new List<Slot>();

        /// <summary>The slots that hold a module.</summary>
        public IList<SlotModule> SlotModulePairs =>
            this.Slots.Where(s => s.ModuleEntry != null).Select(s => new SlotModule(s)).ToList();

        /// <summary>The slot of a number; null when there is none.</summary>
        public Slot FindSlot(uint slotNr)
        {
            return this.Slots.FirstOrDefault(s => s.Nr == slotNr);
        }

        /// <summary>The module entry of a module ident; null when no module has it.</summary>
        public ModuleEntry FindModuleEntry(uint moduleIdent)
        {
            return this.Modules.SelectMany(m => m.ModuleEntries).FirstOrDefault(e => e.ModuleIdent == moduleIdent);
        }

        /// <summary>True when the slot takes the module (its allowed idents, all when it lists none).</summary>
        public bool IsModuleAllowed(Slot slot, ModuleEntry module)
        {
            return slot != null && module != null && (slot.AllowedModuleIdents.Count == 0 || slot.AllowedModuleIdents.Contains(module.ModuleIdent));
        }

        /// <summary>Places modules in slots: slot number to module ident (0 empties the slot).</summary>
        public void AssignModuleEntries(IDictionary<uint, uint> moduleAssignments)
        {
            foreach (var assignment in moduleAssignments)
            {
                var slot = this.FindSlot(assignment.Key);
                if (slot == null)
                {
                    continue;
                }

                var entry = assignment.Value == 0 ? null : this.FindModuleEntry(assignment.Value);
                if (entry == null || this.IsModuleAllowed(slot, entry))
                {
                    slot.ModuleEntry = entry;
                    slot.CustomModuleName = null;
                }
            }
        }

        /// <summary>Gives the module in a slot a name of its own.</summary>
        public void SetCustomModuleName(Slot slot, string name, bool notify)
        {
            slot.CustomModuleName = name;
        }

        public partial class Slot
        {
            /// <summary>The slot number.</summary>
            public uint Nr { get; set; }

            /// <summary>The slot's name.</summary>
            public string Name { get; set; }

            /// <summary>The module idents the slot takes (empty: all).</summary>
            public List<uint> AllowedModuleIdents { get; } = new List<uint>();

            /// <summary>The module in the slot; null when it is empty.</summary>
            public ModuleEntry ModuleEntry { get; set; }

            /// <summary>The name the user gave the module in the slot.</summary>
            public string CustomModuleName { get; set; }
        }

        public partial class Module
        {
            /// <summary>The module's name.</summary>
            public string Name { get; set; }

            /// <summary>Its entries.</summary>
            public List<ModuleEntry> ModuleEntries { get; } = new List<ModuleEntry>();
        }

        public partial class ModuleEntry
        {
            /// <summary>The entry's name.</summary>
            public string Name { get; set; }

            /// <summary>The name of the module shown in a slot.</summary>
            public string ModuleName => this.Name;

            /// <summary>The description.</summary>
            public string Description { get; set; }

            /// <summary>The module ident.</summary>
            public uint ModuleIdent { get; set; }

            /// <summary>The object indices the module brings.</summary>
            public List<uint> OdIndices { get; } = new List<uint>();
        }

        public partial class SlotModule
        {
            internal SlotModule(Slot slot)
            {
                this.Slot = slot;
            }

            /// <summary>The slot.</summary>
            public Slot Slot { get; }

            /// <summary>The module in it.</summary>
            public ModuleEntry ModuleEntry => this.Slot.ModuleEntry;

            /// <summary>The name of the module in the slot (the user's one if given).</summary>
            public string Name => this.Slot.CustomModuleName ?? this.ModuleEntry.Name;

            /// <summary>The object indices of the module (its own shifted by the slot: index + 0x10 * slot number for 0x6000..0x7FFF and 0x8000..0x9FFF).</summary>
            public IList<uint> RelatedOdEntries =>
                this.ModuleEntry.OdIndices.Select(i => i >= 0x6000 && i < 0xA000 ? i + 0x10 * this.Slot.Nr : i).ToList();
        }
    }
}
