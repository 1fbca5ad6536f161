namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// A slave DTM whose station alias address can be read and written.
    /// </summary>
    public interface IEtherCatAliasAddress
    {
        ushort ReadAliasAddress();

        bool WriteAliasAddress(ushort aliasAddress);
    }
}
