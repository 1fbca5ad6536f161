/*
 * Removes the path assigned to Path from the object store when the command is executed.
 */
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServices.Commands
{
    public class DeletePathCommand : CommandBase
    {
        public DeletePathCommand(IObjectStore objStore)
            :base(objStore)
        {
            // empty
        }

        public IPath Path { get; set; }

        public override string CommandName
        {
            get { return "DeletePathCommand"; }
        }

        protected override void DoExecute()
        {
            // If no path was set, execution does nothing and raises no error.
            if (this.Path != null)
            {
                this.Path.Remove();
            }
        }
    }
}
