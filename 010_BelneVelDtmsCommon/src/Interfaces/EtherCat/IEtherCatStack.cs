namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// A DTM that holds the EtherCAT driver options of its bus (master or extension bus).
    /// </summary>
    public interface IEtherCatStack
    {
        IEtherCatStackOptions GetStackOptions();
    }
}
