/*
 * Applies KRL text sent as a property collection to a program of the active robot. Execute reads
 * the first entry as comma- or semicolon-separated key=value pairs and logs each pair to the
 * message service. It then uses the ProgramName key to get or create the program. With three or
 * more entries, the second entry goes into the source file and the third into the dat file. With
 * exactly two, the second entry goes into the file chosen by the ProgramName extension. The
 * program is synchronized before writing, and again afterwards if its synchronization state on
 * entry was not None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Krl2;
using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using Create3D = TelveVo.Create3D;
using UX = TelveVo.UX.Shared;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [Export(typeof(UX.IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ChangeProgramFromPythonCommand : UX.ActionItem
    {
        private readonly IProgramManagerProvider programManagerProvider;
        private readonly Create3D.ITeachContext teachContext;

        [ImportingConstructor]
        public ChangeProgramFromPythonCommand([Import] IProgramManagerProvider programManagerProvider,
                                              [Import] Create3D.ITeachContext teachContext, [Import] Create3D.IMessageService messageService)
            : base("ChangeProgram")
        {
            // Each import is required, so a null dependency fails construction instead of failing
            // later in Execute.
            this.programManagerProvider = programManagerProvider ?? throw new ArgumentNullException(nameof(programManagerProvider));
            this.teachContext = teachContext ?? throw new ArgumentNullException(nameof(teachContext));
            MessageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        public Create3D.IMessageService MessageService { get; }

        public override void Execute([NotNull] Create3D.PropertyCollection args)
        {
            // Entries are read by position: index 0 holds the key=value list and index 1 the KRL
            // text, so anything shorter than two entries is rejected before parsing.
            if (args.Count == 0)
                throw new ArgumentException("First argument must the program identifiers", nameof(args));

            if (args.Count < 2)
                throw new ArgumentException("Second argument must be the krl content", nameof(args));

            // Keys compare case-insensitively, so "programname=..." matches the ProgramName
            // lookups below.
            IDictionary<string, string> arguments = GetArguments(args);
            foreach (var keyValuePair in arguments)
                MessageService.AppendMessage(keyValuePair.Key + " = " + keyValuePair.Value, Create3D.MessageLevel.Info);

            // A null program means there is no active robot or no ProgramName key; the command
            // then ends quietly after logging.
            IManagedProgram program = FindProgram(arguments);
            if (program == null)
                return;

            // The state is read before Synchronize runs, so the second call depends on the state
            // the program had on entry.
            var overwriteSyncState = program.SynchronizationState != SynchronizationState.None;
            program.Synchronize();

            // With three or more entries both files are targeted and the ProgramName extension is
            // ignored; a blank or non-string entry leaves its file unchanged.
            if (args.Count >= 3)
            {
                SetFileContent(program.KrlSourceFile, args[1].Value as string);
                SetFileContent(program.KrlDatFile, args[2].Value as string);
            }
            else
            {
                // Null here means the extension matched neither helper, so the text is dropped and
                // the second Synchronize is skipped too.
                IKrlFile file = FindKrlFile(program, arguments);
                if (file == null)
                    return;

                SetFileContent(file, args[1].Value as string);
            }

            if (overwriteSyncState)
                program.Synchronize();
        }

        private static void SetFileContent(IKrlFile file, string content)
        {
            // Null covers non-string arguments, because callers convert with 'as string'; blank
            // text is skipped so a missing part never clears a file.
            if (string.IsNullOrWhiteSpace(content))
                return;

            file.SetKrl(content);
        }

        /// <summary>
        /// A missing ProgramName or a name without extension, such as "Main", falls back to the
        /// source file; otherwise IsSrcOrSubFile and IsDatFile decide, and a match for neither
        /// returns null.
        /// </summary>
        private IKrlFile FindKrlFile(IManagedProgram managedProgram, IDictionary<string, string> arguments)
        {
            if (!arguments.TryGetValue("ProgramName", out var programName))
                return managedProgram.KrlSourceFile;

            var extension = Path.GetExtension(programName);
            if (string.IsNullOrWhiteSpace(extension))
                return managedProgram.KrlSourceFile;

            if (extension.IsSrcOrSubFile())
                return managedProgram.KrlSourceFile;

            if (extension.IsDatFile())
                return managedProgram.KrlDatFile;

            return null;
        }

        /// <summary>
        /// Looks up an existing program by name on the active robot's manager and creates one only
        /// when GetProgram returns null.
        /// </summary>
        private IManagedProgram FindProgram(IDictionary<string, string> dictionary)
        {
            var activeRobot = teachContext.ActiveRobot?.Component;
            if (activeRobot == null)
                return null;

            var programManager = programManagerProvider.GetProgramManager(activeRobot);

            if (dictionary.TryGetValue("ProgramName", out var programName))
            {
                return programManager.GetProgram(programName) ?? programManager.CreateProgram(programName);
            }

            return null;
        }

        [NotNull] [ItemNotNull]
        private static string[] SplitArg(string argument)
        {
            // Splits at the first '=' only, so "A=b=c" gives key "A" and value "b=c"; no '=' or a
            // leading '=' (empty key) returns an empty array.
            var indexOfSeparator = argument.IndexOf('=');
            if (indexOfSeparator <= 0)
                return Array.Empty<string>();

            var argumentKey = argument.Substring(0, indexOfSeparator);
            var argumentValue = argument.Substring(indexOfSeparator + 1);
            return new[] {argumentKey, argumentValue};
        }

        private IDictionary<string, string> GetArguments(Create3D.PropertyCollection args)
        {
            var arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A single entry or a non-string first entry yields an empty dictionary.
            if (args.Count <= 1)
                return arguments;

            if (args[0].Value is string argument)
                return ParseArguments(arguments, argument);

            return arguments;
        }

        [NotNull]
        private IDictionary<string, string> ParseArguments(Dictionary<string, string> arguments, string argumentsString)
        {
            // Commas and semicolons both separate pairs, and empty pieces are dropped, so
            // "ProgramName = Main ;;" yields one entry ProgramName -> Main after trimming; a
            // repeated key keeps its last value because the indexer overwrites.
            var split = argumentsString.Split(new[] {',', ';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var argument in split)
            {
                var arg = SplitArg(argument);
                if (arg.Length == 2)
                    arguments[arg[0].Trim()] = arg[1].Trim();
            }

            return arguments;
        }
    }
}
