/*
 * Opens an existing solution file in the object store and exposes the store's solution through
 * Solution. It does not derive from CommandBase: Execute calls the private DoExecute directly.
 * CommandName returns a fixed string, but the other ICommand members throw NotImplementedException
 * when used. So callers can only set Path or pass it to Execute, then read Solution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class OpenSolutionCommand : IOpenSolutionCommand
    {
        #region Fields

        private readonly IObjectStore objectStore;
        private ISolution solution;

        #endregion

        public OpenSolutionCommand(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        #region Implementation of IOpenSolutionCommand

        public string Path { get; set; }

        public ISolution Solution
        {
            get
            {
                return solution;
            }
        }

        #endregion

        #region Implementation of ICommand

        public string CommandDescription
        {
            get { throw new NotImplementedException(); }
        }

        public string CommandName
        {
            get { return "BelneVel.OpenSolutionCommand"; }
        }

        public IList<ICommand> SubCommands
        {
            get { throw new NotImplementedException(); }
        }

        public void Aborted(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Committed(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Dispose(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Execute()
        {
            DoExecute();
        }

        /// <summary>
        /// Path stays set afterwards, so a later parameterless Execute opens the same file again.
        /// </summary>
        public void Execute(string path)
        {
            Path = path;
            Execute();
        }

        public void Redoing(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Redone(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void RegisterSubCommand(ICommand command)
        {
            throw new NotImplementedException();
        }

        public void Undoing(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Undone(ITransaction transaction)
        {
            throw new NotImplementedException();
        }

        #endregion

        private void DoExecute()
        {
            // FileInfo throws for a null or empty Path. A relative Path is resolved against the
            // current working directory, and FullName passes the absolute form to Open.
            var file = new FileInfo(Path);
            if (!file.Exists)
            {
                // A missing file is not an error. Nothing is opened, and Solution keeps its
                // previous value, which is null if no earlier call succeeded.
                return;
            }

            objectStore.Solution.Open(file.FullName);
            solution = objectStore.Solution;
        }
    }
}
