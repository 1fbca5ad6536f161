/*
 * Decides whether a signal belongs to this manager, and checks and performs grouping, ungrouping,
 * splitting and unsplitting of signals within a signal provider, listing the data types they can
 * become. It also finds compatible types, a signal's Krc base signals and provider, and modifies a
 * signal from reflected property/value pairs, reporting success as a bool.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LanviTix.FieldBus.Interfaces
{
    public interface ISignalManager
    {
        bool IsMySignal(ISignal signal);

        bool CanGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals);

        bool CanSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType);
        
        bool CanUnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals);

        IEnumerable<IDataType> GetCompatibleTypes(IDataType dataType);

        IEnumerable<IKrcBaseSignalDescription> GetKrcBaseSignals(ISignal signal);

        ISignalProvider GetSignalProvider(ISignal signal);

        IEnumerable<IDataType> GetToGroupSignalTypes(ISignalProvider provider, IEnumerable<ISignal> signals);

        IEnumerable<IDataType> GetToSplitSignalTypes(IDataType dataType);

        bool GroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType toDataType);

        bool ModifySignal(ISignal signal, IEnumerable<Tuple<PropertyInfo, object>> propertyValues);

        bool SplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType);

        bool UnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals);

        bool UnSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals);
    }
}
