using System;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// Asynchronous reads of PnioBlock subtypes, chosen by the type argument. One overload narrows
    /// the read to an application relation UUID, and another returns several blocks at once.
    /// </summary>
    public interface IPnioBroker
    {
        Task<T> ReadAsync<T>() where T : PnioBlock;
        
        Task<T> ReadAsync<T>(Guid applicationRelationUuid) where T : PnioBlock;

        Task<IEnumerable<T>> ReadMultipleAsync<T>() where T : PnioBlock;
    }
}
