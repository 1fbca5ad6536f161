/*
 * Handles RUN, STOP and CANCEL commands written to the action command channel and turns them into
 * selecting, starting, stopping or deselecting interpreters on the controller. The KRL model of
 * each controller is recorded when the controller is created and removed when it is disposed.
 * Every new interpreter gets a channel write resolver that filters calls with
 * IsRunStopOrCancelCall and passes matching ones to ExecuteRunOrStop. ExecuteRunOrStop parses the
 * text with InterpreterCommandAction against the model's modules and dispatches on the action
 * type. Interpreter numbers in commands are one-based and map to InterpreterType by subtracting
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Processing.SystemCalls;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions
{
    internal class RunStopInterpreterExtension : KrlControllerExtension
    {
        /// <summary>
        /// Keyed by controller so that module names in a command are resolved against the model of
        /// the controller that received the command.
        /// </summary>
        private readonly IDictionary<IKrlController, IKrlModel> models;

        public RunStopInterpreterExtension()
        {
            this.models = new Dictionary<IKrlController, IKrlModel>();
        }

        public override void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
            this.models.Add(controller, creationContext.KrlModel);
        }

        public override void OnControllerDisposing(IKrlController controller)
        {
            this.models.Remove(controller);
        }

        public override void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
            // The model is looked up when a command arrives, not when the interpreter is created.
            Action<IChannelWriteCall> execute = c => this.ExecuteRunOrStop(controller, this.models[controller], c);
            var resolver = new RelayedChannelWriteResolver(execute, IsRunStopOrCancelCall);
            krlInterpreter.SystemCallManager.RegisterChannelWriteResolver(resolver);
        }

        private static IInterpreter GetInterpreterByModule(IKrlController controller, IKrlModule module) =>
            controller.Interpreters.FirstOrDefault(interpreter => module.Name.Equals(Path.GetFileNameWithoutExtension(interpreter.Path), StringComparison.InvariantCultureIgnoreCase));

        /// <summary>
        /// Command number n maps to enum value n-1, so 2 gives (InterpreterType)1.
        /// </summary>
        private static InterpreterType GetInterpreterType(int interpreter) => (InterpreterType)(interpreter - 1);

        private static bool IsRunStopOrCancelCall(IChannelWriteCall call)
        {
            // Only writes on the action channel whose text begins with RUN, STOP or CANCEL
            // followed by a space pass. The parsed parts are thrown away here, and the text is
            // parsed again in ExecuteRunOrStop.
            if (call.ChannelType != CommandChannelType.Action)
            {
                return false;
            }

            ActionType type;
            string remainingCommand;
            return InterpreterCommandAction.TryParseCommandAction(call.Value, out type, out remainingCommand);
        }

        private static void Run(InterpreterCommandAction commandAction, IKrlController controller)
        {
            // A command with only an interpreter number, such as RUN 2, has no module and does
            // nothing; the same applies when the module name is not found in the model.
            if (commandAction.Module == null)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(commandAction.Arguments))
            {
                throw new NotSupportedException("Starting with arguments not supported yet.");
            }

            // Modules whose source path ends in .sub default to the submit interpreter and all
            // others to the main interpreter; a null SourcePath counts as not submit.
            bool isSubmit = commandAction.Module.SourcePath?.EndsWith(".sub", StringComparison.InvariantCultureIgnoreCase) ?? false;
            InterpreterType defaultInterpreterType = isSubmit ? InterpreterType.SubmitInterpreter : InterpreterType.MainInterpreter;

            // An explicit number is used only for submit modules and only when above 1: RUN X.SUB
            // > 3 picks (InterpreterType)2, while > 1 or a non-submit module keeps the default.
            if (commandAction.Interpreter.HasValue && isSubmit && commandAction.Interpreter.Value > 1)
            {
                defaultInterpreterType = GetInterpreterType(commandAction.Interpreter.Value);
            }

            // If any interpreter already has this module loaded, matched by file name without
            // extension, it is started only when its type equals the chosen type. Either way the
            // method returns without selecting anything.
            IInterpreter interpreterByModule = GetInterpreterByModule(controller, commandAction.Module);
            if (interpreterByModule != null)
            {
                if (interpreterByModule.InterpreterType == defaultInterpreterType)
                {
                    interpreterByModule.Start();
                }

                return;
            }

            IInterpreter interpreter = controller.GetInterpreter(defaultInterpreterType);
            // A running target is left alone and its program is not replaced.
            if (interpreter != null && interpreter.State == InterpreterState.Running)
            {
                return;
            }

            interpreter?.Deselect();

            // The module is selected by the name as written in the command. Only submit programs
            // are started; a main program stays selected but is not started.
            controller.Select(defaultInterpreterType, commandAction.ModuleName);
            if (isSubmit)
            {
                controller.GetInterpreter(defaultInterpreterType).Start();
            }
        }

        private void Cancel(InterpreterCommandAction commandAction, IKrlController controller, InterpreterType currentInterpreterType)
        {
            // CANCEL needs an interpreter number such as CANCEL 3; a module name alone does
            // nothing.
            if (!commandAction.Interpreter.HasValue)
            {
                return;
            }

            var interpreterType = GetInterpreterType(commandAction.Interpreter.Value);
            // A cancel aimed at the interpreter that issued the command is ignored.
            if (interpreterType == currentInterpreterType)
            {
                return;
            }

            IInterpreter interpreter = controller.GetInterpreter(interpreterType);
            // Only an interpreter that is not running is deselected; a running target keeps its
            // program.
            if (interpreter != null && interpreter.State != InterpreterState.Running)
            {
                interpreter.Deselect();
            }
        }

        private void ExecuteRunOrStop(IKrlController controller, IKrlModel model, IChannelWriteCall call)
        {
            // Parse throws ArgumentException for malformed text, and Run throws
            // NotSupportedException for arguments; the resolver call passes these exceptions on to
            // its caller.
            var interpreterCommand = InterpreterCommandAction.Parse(call.Value, model);
            switch (interpreterCommand.Type)
            {
                case ActionType.Run:
                    Run(interpreterCommand, controller);
                    break;
                case ActionType.Stop:
                    // The type of the issuing interpreter is passed so that Stop and Cancel can
                    // ignore commands aimed at the interpreter that sent them.
                    this.Stop(interpreterCommand, controller, call.InterpreterType.ToKrlControllerInterpreterType());
                    break;
                case ActionType.Cancel:
                    this.Cancel(interpreterCommand, controller, call.InterpreterType.ToKrlControllerInterpreterType());
                    break;
                default:
                    throw new ArgumentException($"Unsupported command {call.Call.ToKrl()}.");
            }
        }

        private void Stop(InterpreterCommandAction commandAction, IKrlController controller, InterpreterType currentInterpreterType)
        {
            // The target is the numbered interpreter if a number was given, otherwise the
            // interpreter that currently holds the named module. Without a number or a loaded
            // module, type stays null and nothing is stopped.
            var type = commandAction.Interpreter.HasValue
                ? GetInterpreterType(commandAction.Interpreter.Value)
                : commandAction.Module != null ? GetInterpreterByModule(controller, commandAction.Module)?.InterpreterType : null;

            if (type == null)
            {
                return;
            }

            if (type == currentInterpreterType)
            {
                return;
            }

            controller.GetInterpreter(type.Value)?.Stop();
        }

        internal enum ActionType
        {
            Run,

            Stop,

            Cancel
        }

        /// <summary>
        /// Holds one parsed command: either an action with only an interpreter number, or an action
        /// with a module name, the resolved module (null if not found), the argument text and an
        /// optional interpreter number.
        /// </summary>
        private class InterpreterCommandAction
        {
            private InterpreterCommandAction(ActionType type, int interpreter)
            {
                this.Type = type;
                this.Interpreter = interpreter;
            }

            private InterpreterCommandAction(ActionType type, string moduleName, IKrlModule krlModule, string arguments, int? interpreterToUse)
            {
                this.Type = type;
                this.ModuleName = moduleName;
                this.Arguments = arguments;
                this.Interpreter = interpreterToUse;
                this.Module = krlModule;
            }

            public string Arguments { get; }

            public int? Interpreter { get; }

            public IKrlModule Module { get; }

            public string ModuleName { get; }

            public ActionType Type { get; }

            public static InterpreterCommandAction Parse(string command, IKrlModel model)
            {
                ActionType type;
                string remainingCommand;
                if (!TryParseCommandAction(command, out type, out remainingCommand))
                {
                    throw new ArgumentException($"Unsupported command {command}.");
                }

                // Tabs become spaces and the edges are trimmed, so a remainder such as ' 2' parses
                // as a bare interpreter number.
                remainingCommand = remainingCommand.Replace('\t', ' ').Trim();

                int interpreter;
                if (int.TryParse(remainingCommand, out interpreter))
                {
                    return new InterpreterCommandAction(type, interpreter);
                }

                // A > separates the module part from an interpreter number: 'Foo.sub(a) > 3'
                // splits into 'Foo.sub(a) ' and ' 3', which gives interpreter 3. More than one >
                // or a non-integer after it throws.
                string[] parameters = remainingCommand.Split('>');
                if (parameters.Length > 2)
                {
                    throw new ArgumentException($"Unsupported command {command}.");
                }

                int? interpreterToUse = null;
                if (parameters.Length == 2)
                {
                    if (!int.TryParse(parameters[1].Trim(), out interpreter))
                    {
                        throw new ArgumentException($"Unsupported command {command}.");
                    }

                    interpreterToUse = interpreter;
                }

                string moduleName;
                string arguments;
                ParseModuleNameAndArguments(parameters[0], out moduleName, out arguments);

                IKrlModule module = null;
                if (!string.IsNullOrEmpty(moduleName))
                {
                    // Modules are matched on the name without extension and regardless of case, so
                    // both Foo.sub and foo find module Foo.
                    module = model.GetModules()
                        .FirstOrDefault(m => m.Name.Equals(Path.GetFileNameWithoutExtension(moduleName), StringComparison.InvariantCultureIgnoreCase));
                }

                return new InterpreterCommandAction(type, moduleName, module, arguments, interpreterToUse);
            }

            public static bool TryParseCommandAction(string command, out ActionType type, out string remainingCommand)
            {
                remainingCommand = null;
                // On failure, type is left as Cancel and remainingCommand as null, so only the
                // return value tells whether the command was recognised.
                type = ActionType.Cancel;

                if (command == null)
                {
                    return false;
                }

                // Each keyword needs its trailing space, so a bare RUN is not recognised.
                if (command.StartsWith("RUN ", StringComparison.InvariantCultureIgnoreCase))
                {
                    type = ActionType.Run;
                    remainingCommand = command.Substring("RUN ".Length);
                    return true;
                }

                if (command.StartsWith("STOP ", StringComparison.InvariantCultureIgnoreCase))
                {
                    type = ActionType.Stop;
                    remainingCommand = command.Substring("STOP ".Length);
                    return true;
                }

                if (command.StartsWith("CANCEL ", StringComparison.InvariantCultureIgnoreCase))
                {
                    type = ActionType.Cancel;
                    remainingCommand = command.Substring("CANCEL ".Length);
                    return true;
                }

                return false;
            }

            private static void ParseModuleNameAndArguments(string cmd, out string moduleName, out string arguments)
            {
                // Splits only at the first '(' and drops the last character of the rest as the
                // closing bracket: 'Foo(a, b)' gives Foo and 'a, b'. Without a '(' the arguments
                // are empty.
                var cmdParts = cmd.Split(new[] { '(' }, 2);
                moduleName = cmdParts[0].Trim();
                if (cmdParts.Length == 2)
                {
                    arguments = cmdParts[1].Trim();
                    arguments = arguments.Substring(0, arguments.Length - 1).Trim(); // trim off ')'
                }
                else
                {
                    arguments = string.Empty;
                }
            }
        }
    }
}
