/*
 * Wraps one entry of a slave's module configuration and reads its description, ident and name from
 * that entry. The members are virtual and Slave is protected, so a derived type can override them.
 */
using System.Collections.Generic;
using EcCore;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EcModuleEntry
    {
        protected readonly EcSlave Slave;
        private readonly EcSlaveCfgMdp.ModuleEntry moduleEntry;

        public EcModuleEntry(EcSlave slave, EcSlaveCfgMdp.ModuleEntry moduleEntry)
        {
            Slave = slave;
            this.moduleEntry = moduleEntry;
        }

        public virtual string GetDescription()
        {
            return moduleEntry.Description;
        }

        public virtual uint GetIdent()
        {
            return moduleEntry.ModuleIdent;
        }

        public virtual string GetName()
        {
            return moduleEntry.Name;
        }

        public virtual IEnumerable<EcParameter> GetParameters(uint? slotNr)
        {
            // Without a slot number there are no parameters. Otherwise they come from the whole
            // slave for that slot, and the module entry itself plays no part.
            if (slotNr == null)
                return new EcParameter[] { };

            return EcModuleEntryCoupler.GetParametersOfSlave(Slave, slotNr.Value);
        }
    }
}
