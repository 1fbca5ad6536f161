namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    using Syritia.Fdt.Container;

    /// <summary>
    /// The signal as a DTM signal of the FDT container: its parent DTM is the DTM that holds it.
    /// </summary>
    public abstract partial class AFdtSignal : IDtmSignal
    {
        IDtmProxy IDtmSignal.ParentDtm
        {
            get
            {
                return this.Dtm;
            }
        }
    }
}
