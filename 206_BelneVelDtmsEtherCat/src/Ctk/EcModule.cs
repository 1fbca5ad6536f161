/*
 * Wraps one module of a slave's modular configuration and exposes its name and its entries. Each
 * GetEntries call builds fresh EcModuleEntry wrappers in configuration order. All of them share
 * this module's slave, and they are returned as an array.
 */
using System.Collections.Generic;
using EcCore;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcModule
    {
        private readonly EcSlave slave;
        private readonly EcSlaveCfgMdp.Module module;

        public EcModule(EcSlave slave, EcSlaveCfgMdp.Module module)
        {
            this.slave = slave;
            this.module = module;
        }

        public IEnumerable<EcModuleEntry> GetEntries()
        {
            List<EcModuleEntry> entries = new List<EcModuleEntry>();
            foreach (EcSlaveCfgMdp.ModuleEntry entry in module.ModuleEntries)
            {
                entries.Add(new EcModuleEntry(slave, entry));
            }

            return entries.ToArray();
        }

        public string GetName()
        {
            return module.Name;
        }
    }
}
