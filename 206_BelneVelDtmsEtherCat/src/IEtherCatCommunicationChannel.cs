namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// Marks the communication channel of the EtherCAT master DTM.
    /// </summary>
    public interface IEtherCatCommunicationChannel
    {
    }
}
