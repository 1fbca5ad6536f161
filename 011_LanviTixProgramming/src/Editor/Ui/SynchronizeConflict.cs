/*
 * Describes one conflict found while synchronizing a managed program: the program, whether it is
 * an error, a message, and a list of named actions that can resolve it. Each action also exposes
 * its delegate as a command so a view can bind to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Ui;

namespace LanviTix.Programming.Editor.Ui
{
    public class SynchronizeConflict
    {
        public SynchronizeConflict(
            IManagedProgram program, bool isError, string message, IEnumerable<SynchronizeConflictResolveAction> resolveActions)
        {
            Program = program;
            IsError = isError;
            Message = message;
            // A null sequence becomes an empty list, so ResolveActions is never null. The sequence
            // is copied once at construction.
            ResolveActions = resolveActions?.ToList() ?? new List<SynchronizeConflictResolveAction>(0);
        }
        
        public IManagedProgram Program { get; }
        
        public bool IsError { get; }
        
        public string Message { get; }

        public IList<SynchronizeConflictResolveAction> ResolveActions { get; }

        public override string ToString()
        {
            return $"Program: {Program}, Message: {Message}, ResolveActions: {ResolveActions.Count}";
        }
    }

    public class SynchronizeConflictResolveAction
    {
        public SynchronizeConflictResolveAction(string name, Action action)
        {
            Name = name;
            Action = action;
            // The command ignores its parameter and runs the stored delegate. Description stays
            // null with this constructor.
            ResolveCommand = new RelayCommand(_ => Action.Invoke());
        }

        /// <summary>
        /// Same as the two-argument constructor, plus a description.
        /// </summary>
        public SynchronizeConflictResolveAction(string name, string description, Action action)
        {
            Name = name;
            Description = description;
            Action = action;
            ResolveCommand = new RelayCommand(_ => Action.Invoke());
        }

        public string Name { get; }

        public string Description { get; }
        
        public Action Action { get; }
        
        public ICommand ResolveCommand { get; }
    }
}
