namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// A DTM that holds the EtherCAT driver options of its bus (master or extension bus).
    /// </summary>
    public interface IEtherCatStack
    {
        IEtherCatStackOptions GetStackOptions();

        /// <summary>Takes over the driver options and saves them.</summary>
        void Save(IEtherCatStackOptions stackOptions);

        /// <summary>The hash of the configuration of the slave at the physical address.</summary>
        string GetConfigHashOfDtm(uint physAddress);

        /// <summary>Whether the bus configuration was read and may be used as it is.</summary>
        bool IsReadForUse { get; set; }
    }
}
