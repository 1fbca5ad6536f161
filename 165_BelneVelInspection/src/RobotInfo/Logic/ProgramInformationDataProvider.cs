/*
 * Builds the program overview for a robot controller. It waits until the controller's KRL model
 * has finished loading, lists the model's modules once, and derives two lists from them. Main
 * programs are global module functions under KRC\R1\Program for which a global-scope GetCalls
 * returns nothing. Sub programs are global functions called from the modules named like a main
 * program, each carrying parent entries. The sub program pass reads the main program list, so the
 * two passes must run in that order.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Inspection.RobotInfo.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Version Independent implementation for the program data provider.
    /// </summary>
    public class ProgramInformationDataProvider : IDataProvider<ProgramInformationContainer>
    {
        /// <summary>
        /// This path fragment is matched against function and module paths to tell whether they lie
        /// in the controller's program folder.
        /// </summary>
        private const string KrcR1Program = @"KRC\R1\Program";
        private readonly IDeviceController deviceController;
        private readonly IKrlModelManager krlModelManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramInformationDataProvider" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="krlModelManager">The krl model manager.</param>
        public ProgramInformationDataProvider([NotNull] IDeviceController deviceController, [NotNull] IKrlModelManager krlModelManager)
        {
            this.deviceController = deviceController;
            this.krlModelManager = krlModelManager;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>A container containing the program information.</returns>
        public ProgramInformationContainer GetData()
        {
            // The model loads in the background. This loop checks every 100 ms and blocks the
            // calling thread, with no timeout, until IsLoaded becomes true.
            var krlModel = this.krlModelManager.GetModel(this.deviceController.AbsolutePath());
            while (!krlModel.IsLoaded)
            {
                System.Threading.Thread.Sleep(100);
            }

            // Both lists are materialized here, so the sub program pass works on a fixed main
            // program list instead of re-running the main program query.
            var modules = krlModel.Model.Modules.ToList();
            var usedMainPrograms = this.GetUsedMainPrograms(modules).ToList();
            var usedSubPrograms = this.GetUsedSubPrograms(modules, usedMainPrograms).ToList();

            return new ProgramInformationContainer
                       {
                           UsedMainPrograms = usedMainPrograms,
                           UsedSubPrograms = usedSubPrograms
                       };
        }

        /// <summary>
        /// Gets the file header comment.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The first header comment of the specified module.</returns>
        private static string GetFileHeaderComment(IKrlModule module)
        {
            // Only the first header comment in the module's data file is used. A module without
            // one gets an empty string rather than null.
            var headerComment =
                module.DatFile.OfType<IKrlFileHeaderComment>().FirstOrDefault();
            if (headerComment == null)
            {
                return string.Empty;
            }

            return headerComment.Value;
        }

        /// <summary>
        /// Gets a list of used main programs.
        /// </summary>
        /// <param name="modules">The modules.</param>
        /// <returns>An enumerable of used main programs.</returns>
        private IEnumerable<ProgramInformation> GetUsedMainPrograms(IEnumerable<IKrlModule> modules)
        {
            foreach (var module in modules)
            {
                var globalFunctions = module.SourceFile.GetFunctions().Where(x => x.Global);
                foreach (var globalFunction in globalFunctions)
                {
                    var program = new ProgramInformation { Name = globalFunction.Name };
                    var path = globalFunction.GetPath();

                    // A function is skipped unless three things hold: it is a module function, its
                    // path contains KRC\R1\Program (ignoring case), and a global-scope GetCalls
                    // returns no entries.
                    if (!globalFunction.IsModuleFunction
                        || path.IndexOf(KrcR1Program, StringComparison.InvariantCultureIgnoreCase) <= -1
                        || globalFunction.GetCalls(SearchScope.Global).ToList().Any())
                    {
                        continue;
                    }

                    // The comment comes from the enclosing module, so every main program found in
                    // the same module gets the same header comment.
                    program.Comment = GetFileHeaderComment(module);
                    yield return program;
                }
            }
        }

        /// <summary>
        /// Gets a list of used sub programs.
        /// </summary>
        /// <param name="modules">The modules.</param>
        /// <param name="usedMainPrograms">The list of all used main programs.</param>
        /// <returns>An enumerable of used sub programs.</returns>
        private IEnumerable<ProgramInformation> GetUsedSubPrograms(IEnumerable<IKrlModule> modules, IEnumerable<ProgramInformation> usedMainPrograms)
        {
            // A caller-supplied list is reused as is, so the sequence is not enumerated a second
            // time.
            var mainProgramsList = usedMainPrograms as IList<ProgramInformation> ?? usedMainPrograms.ToList();
            var subPrograms = new List<ProgramInformation>();
            foreach (var module in modules)
            {
                // Just check used programs
                if (!mainProgramsList.Any(x => x.Name.Equals(module.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // A module is scanned only when some main program has the same name, ignoring
                    // case.
                    continue;
                }

                foreach (var globalFunction in module.SourceFile.GetFunctions())
                {
                    // Calls are taken from every function of the module, local or global. Only
                    // calls whose target resolves to a global function are kept.
                    foreach (var krlCall in globalFunction.GetStatements().OfType<IKrlCall>().ToList())
                    {
                        var calledFunction = krlCall.GetCalledFunction();
                        if (calledFunction == null || !calledFunction.Global)
                        {
                            continue;
                        }

                        // An entry already collected under the same name (case-sensitive) is
                        // reused, so parents from different modules build up on one object.
                        // Otherwise a new entry takes its comment from the called function's
                        // module.
                        var program = subPrograms.FirstOrDefault(x => x.Name.Equals(calledFunction.Name)) ??
                                      new ProgramInformation { Name = calledFunction.Name, Comment = GetFileHeaderComment(calledFunction.Module) };
                        // If a parent with the calling module's name is already recorded on this
                        // entry, the call is skipped.
                        if (program.Parents.Any(x => x.Name.Equals(krlCall.Parent.Module.Name, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            continue;
                        }

                        // A parent is recorded only when the scanned module's path contains
                        // KRC\R1\Program. The parent is named after that module's main function.
                        if (module.Path.IndexOf(KrcR1Program, StringComparison.CurrentCultureIgnoreCase) > -1)
                        {
                            program.Parents.Add(new ProgramInformation { Name = module.SourceFile.MainFunction.Name });
                        }

                        // The entry is appended unless a same-named entry is already in the list
                        // and this entry has at least one parent.
                        if (!subPrograms.Any(x => x.Name.Equals(calledFunction.Name) && program.Parents.Any()))
                        {
                            subPrograms.Add(program);
                        }
                    }
                }
            }

            // Entries appear in the order their first qualifying call was met.
            return subPrograms;
        }
    }
}
