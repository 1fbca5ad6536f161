/*
 * Extends the user function list of a DTM with execution tracking. Started and the Finished
 * overloads take a function id, or a finished action with its bool result. A list of ids, a
 * Changed notifier and a SyncRoot object sit beside them.
 */
using System;
using System.Collections.Generic;
using BelneVel.Dtms.Base.Actions;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.Base
{
    public interface IFunctionCollection : IFunctionCollectionBase, IOwnedByDtm
    {
        INotifier Changed { get; }

        void ContainerChanged();

        IList<int> CurrentlyExecutedFunctions { get; }

        void Finished(InvokeFunctionAction action, bool result);

        void Started(int id);

        string GetFunctions(string operationState);

        bool Invoke(Guid invokeId, string functionCall);

        Type GetGuiForFunction(string functionCall);

        void Finished(int id);

        object SyncRoot { get; }
    }
}
