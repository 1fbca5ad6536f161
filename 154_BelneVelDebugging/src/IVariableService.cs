using System;
using System.Collections.Generic;
using BelneVel.Debugging.CodeCompletion;
using BelneVel.Debugging.Watch;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Keeps the watched variable list, its refresh cycle and completion support. Import calls
    /// ClearVariables(false) before AddVariableRange so the file replaces the current list without
    /// an intermediate save, and relies on the returned references matching the given descriptions.
    /// Start and Stop only control the refresh cycle; the variable list itself is left unchanged.
    /// </summary>
    public interface IVariableService
    {
        /// <summary>
        /// Occurs when variable(s) has been added.
        /// </summary>
        event EventHandler<VariableServiceEventArgs> VariablesAdded;

        /// <summary>
        /// Occurs when value of a variable changed.
        /// </summary>
        event EventHandler<VariableServiceEventArgs> VariablesChanged;

        /// <summary>
        /// Occurs if variable(s) has been removed.
        /// </summary>
        event EventHandler<VariableServiceEventArgs> VariablesRemoved;

        /// <summary>
        /// The <see cref="ICodeCompletionProvider" />.
        /// </summary>
        ICodeCompletionProvider CompletionProvider { get; }

        /// <summary>
        /// The <see cref="ILazyLoadingModel" />.
        /// </summary>
        ILazyLoadingModel Model { get; }

        /// <summary>
        /// The debugging variables.
        /// </summary>
        IList<VariableReference> Variables { get; }

        /// <summary>
        /// Add a variable watch.
        /// </summary>
        /// <param name="variableDescription">The variable to watch.</param>
        /// <returns>A <see cref="VariableReference" /> instance to the added variable.</returns>
        VariableReference AddVariable(VariableDescription variableDescription);

        /// <summary>
        /// Creates and adds a new variable watch.
        /// </summary>
        /// <param name="variableDescriptions">The variable to watch.</param>
        IList<VariableReference> AddVariableRange(IEnumerable<VariableDescription> variableDescriptions);

        /// <summary>
        /// Clears all variables.
        /// </summary>
        /// <param name="save">Controls whether to persist the changes.</param>
        void ClearVariables(bool save);

        /// <summary>
        /// Creates a new <see cref="VariableDescription" />.
        /// </summary>
        /// <param name="name">The name of the variable to watch.</param>
        /// <param name="path">The optional path of the variable to watch.</param>
        VariableDescription CreateVariableDescription(string name, string path);

        /// <summary>
        /// Remove a specific variable value.
        /// </summary>
        /// <param name="variable">The variable to watch.</param>
        void RemoveVariable(VariableReference variable);

        /// <summary>
        /// Changes an already registered variable.
        /// </summary>
        /// <param name="variableValue">The changable instance.</param>
        /// <param name="description">The variable description to change.</param>
        /// <returns>A <see cref="VariableReference" /> instance to the added variable.</returns>
        VariableReference ChangeVariable(VariableReference variableValue, VariableDescription description);

        /// <summary>
        /// Saves the current variable descriptions.
        /// </summary>
        void Save();

        /// <summary>
        /// Starts the refresh cycle.
        /// Refreshes the values of the watched variables.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the refresh cycle.
        /// Refreshes the values of the watched variables.
        /// </summary>
        void Stop();
    }
}
