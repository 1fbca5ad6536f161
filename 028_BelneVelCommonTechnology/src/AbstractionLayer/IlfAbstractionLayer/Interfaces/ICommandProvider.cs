/*
 * Looks up commands by id and registers new ones, each with a name, a key and a callback that
 * receives an object array.
 */
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface ICommandProvider
    {
        ITechHandlerCommand this[string id] { get; }

        void AddCommand(string commandName, string commandKey, Action<object[]> onExecute);
    }
}
