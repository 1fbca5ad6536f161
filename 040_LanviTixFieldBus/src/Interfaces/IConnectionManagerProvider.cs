/*
 * Supplies the available field bus provider factories.
 */
using System.Collections.Generic;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IConnectionManagerProvider
    {
        IEnumerable<IFieldBusProviderFactory> Managers { get; }
    }
}
