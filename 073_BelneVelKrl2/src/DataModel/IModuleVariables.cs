/*
 * Gives access to the variables of one KRL module, with links back to the module and to the
 * model-wide IModelVariables. Variables are listed, looked up and removed by name, and created
 * from a generic type or a Type, with an optional value and modifiers. HasUncommittedChanges
 * reports pending edits, and CreateTransaction returns an ITransaction that can be committed or
 * reverted.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Provides access to the variables of a single KRL module.
    /// </summary>
    public interface IModuleVariables
    {
        bool IsPublic { get; }

        bool Exists { get; }

        bool IsReadOnly { get; }

        IKrlSource Source { get; }

        IEnumerable<IVariable> Variables { get; }

        bool ContainsVariable(string name);

        IVariable CreateVariable<T>([NotNull] string name);

        IVariable CreateVariable<T>([NotNull] string name, T value);

        IVariable CreateVariable<T>([NotNull] string name, T value, VariableModifiers modifiers);

        IVariable CreateVariable([NotNull] string name, [NotNull] Type type, object value);

        IVariable CreateVariable([NotNull] string name, [NotNull] Type type);

        /// <summary>
        /// The fullest overload, and the only one that marks the value as allowed to be null.
        /// </summary>
        IVariable CreateVariable([NotNull] string name, [NotNull] Type type, [CanBeNull] object value, VariableModifiers modifiers);

        IVariable GetVariable([NotNull] string name);

        bool RemoveVariable(string name);

        bool HasUncommittedChanges { get; }

        IModelVariables ModelVariables { get; }

        IKrlModule Module { get; }

        ITransaction CreateTransaction();
    }
}
