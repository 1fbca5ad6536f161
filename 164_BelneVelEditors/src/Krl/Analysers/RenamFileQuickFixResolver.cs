using System.Collections.Generic;
using System.IO;

using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl.Events;
using BelneVel.Editors.Krl.QuickFix;
using BelneVel.Editors.Properties;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Analysers
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// For "WrongMainfunctionName" results, offers to rename the module file after the function
    /// stored under "Function", keeping the file's extension. The rename is requested by publishing
    /// a RenameModuleRequestEvent, and Solve reports whatever outcome a handler wrote back into the
    /// event args.
    /// </summary>
    [AnalyserId("WrongMainfunctionName")]
    internal class RenamFileQuickFixResolver : QuickFixResolverBase
    {
        public RenamFileQuickFixResolver(IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override IList<Resolution> ProvideResolutions(AnalyserResult result)
        {
            var resolutions = new List<Resolution>();

            // The fix is offered only when the function entry exists, and its label is formatted
            // with the function's name.
            if (result.Userdata.ContainsKey("Function"))
            {
                var functionName = ((IKrlFunction)result.Userdata["Function"]).Name;
                var resolution = new Resolution(
                        this,
                        "RenamFileQuickFixResolver",
                        result,
                        string.Format(Resources.RenameModule, functionName)
                    );

                resolutions.Add(resolution);
            }

            return resolutions;
        }

        public override bool Solve(Resolution resolution)
        {
            // Solve casts the "FilePath" and "Function" entries directly, so both must be present
            // with those types.
            var oldPath = (string)resolution.Result.Userdata["FilePath"];
            var function = (IKrlFunction)resolution.Result.Userdata["Function"];
            // The extension comes from result.Path, while the directory comes from the "FilePath"
            // entry. For example, "dir\old.src" with function MAIN becomes "dir\MAIN.src".
            var newFileName = function.Name + Path.GetExtension(resolution.Result.Path);
            var newPath = Path.Combine(Path.GetDirectoryName(oldPath), newFileName);

            var args = new RenameModuleEventArgs(oldPath, newPath);
            EditorEvents.GetEvent<RenameModuleRequestEvent>().Publish(args);

            // The return value is read after Publish, so it reflects what subscribers set during
            // the synchronous publish.
            return args.RenameSuccessfull;
        }
    }
}
