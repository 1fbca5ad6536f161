namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A process data channel of a DTM (a channel that holds no devices), named by its channel path.
    /// </summary>
    public class DtmSignal : IDtmSignal
    {
        public DtmSignal(string name, IDtmProxy parentDtm)
        {
            this.Name = name;
            this.ParentDtm = parentDtm;
        }

        public string Name { get; }

        public IDtmProxy ParentDtm { get; }
    }
}
