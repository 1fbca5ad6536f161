/*
 * Creates a fresh solution at Path in the object store. Any open solution is closed first. An
 * existing file at Path is deleted only when DeleteExistingSolution is set. The new solution's
 * metadata then gets Description and a creation time, and the store's solution is exposed as
 * Solution.
 */
using System;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    internal class CreateNewSolutionCommand : CommandBase, ICreateNewSolutionCommand
    {
        public CreateNewSolutionCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        #region Implementation of ICreateNewSolutionCommand

        public string Description { get; set; }

        public string Path { get; set; }

        public ISolution Solution { get; private set; }

        public bool DeleteExistingSolution { get; set; }

        #endregion

        #region Overrides of CommandBase

        /// <summary>
        /// Gets the command name.
        /// </summary>
        /// <value>
        /// The command name.
        /// </value>
        public override string CommandName
        {
            get { return "CreateNewSolutionCommand"; }
        }

        /// <summary>
        /// Executes the actual behaviour of this command.
        /// </summary>
        protected override void DoExecute()
        {
            if (ObjectStore.Solution.IsOpen)
            {
                ObjectStore.Solution.Close();
            }

            if (DeleteExistingSolution)
            {
                var file = new FileInfo(Path);
                if (file.Exists)
                {
                    file.Delete();
                }
            }

            ObjectStore.Solution.New(Path);
            // The cast throws InvalidCastException if the store's solution object does not
            // implement ISolutionInfoService.
            ISolutionInfo info = ((ISolutionInfoService)ObjectStore.Solution).GetMetadata();
            info.Description = Description;
            // The time is converted to UTC and formatted with the "G" pattern of the current
            // culture, so the stored text depends on the culture in effect.
            info.Created = DateTime.Now.ToUniversalTime().ToString("G");
            info.Save();
            Solution = ObjectStore.Solution;
        }
        #endregion
    }
}
