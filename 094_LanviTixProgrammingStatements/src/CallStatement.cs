/*
 * Models a call statement whose whole state is one hidden "Code" property holding call text,
 * "Call()" by default. Each read parses Code through TryGetCall, and the name and argument setters
 * build a changed call and store its text back in Code, so FunctionName, the arguments and
 * ToString all come from that one string. Text that fails to parse reads as no call: an empty
 * name, zero arguments and empty argument strings, while the argument setter throws. The
 * statement's Name follows the function name and falls back to a display name when that name is
 * blank.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;
using static BelneVel.Krl2.Statements;

namespace LanviTix.Programming.Statements
{
    [PythonIdentifier("Call")]
    public class CallStatement : LanviTixStatement, ICustomIcon, IPropertyBoxProvider
    {
        /// <summary>
        /// Resolved from the IoC container on the first get and cached; the setter can replace it.
        /// </summary>
        private IProgramAutoCompletionProvider completionProvider;

        public string IconName => IconNames.CallStatementIcon;

        public IPropertyBox GetProperties()
        {
            return new PropertyEditor.CallProperties(this);
        }

        public int ArgumentCount
        {
            get
            {
                // Gives 0 when Code does not parse.
                return !TryGetCall(out var call) ? 0 : call.Arguments.Count;
            }
        }

        public string FunctionName
        {
            get => this.GetFunctionName();
            set => this.SetFunctionName(value);
        }

        public string Code
        {
            get => this.GetPropertyValue<string>("Code", null);
            set => this.SetPropertyValue<string>("Code", value);
        }

        public IProgramAutoCompletionProvider CompletionProvider
        {
            get => this.completionProvider ?? (this.completionProvider = IoC.Get<IProgramAutoCompletionProvider>());
            set => this.completionProvider = value;
        }

        public string this[int index]
        {
            get
            {
                // An index past the last argument reads as empty instead of throwing.
                return
                    !TryGetCall(out var call) ? string.Empty :
                    index < call.Arguments.Count ? call.Arguments[index].ToKrl() : string.Empty;
            }
            set
            {
                if (!TryGetCall(out var call))
                {
                    throw new InvalidOperationException("No valid call");
                }

                // One empty expression is used both as padding and for blank values.
                var emptyArgument = GetEmptyExpression();

                // Pads with empty arguments until the index exists; a call with 1 argument and
                // index 3 grows to 4 arguments.
                while (call.Arguments.Count <= index)
                {
                    call.Arguments.Add(emptyArgument);
                }

                // A null or whitespace value stores an empty argument, which the trimming loop
                // below can remove.
                if (string.IsNullOrWhiteSpace(value))
                {
                    call.Arguments[index] = emptyArgument;
                }
                else
                {
                    call.Arguments[index] = value.FromString<IKrlExpression>();
                }

                // Trailing empty arguments are dropped: setting index 3 to "" on a 1-argument call
                // pads to 4 and then trims back to 1.
                while (call.Arguments.Count > 0 && call.Arguments[call.Arguments.Count - 1].IsEmptyExpression())
                {
                    call.Arguments.RemoveAt(call.Arguments.Count - 1);
                }

                // Only Code persists, so the edited call must be written back as text.
                this.Code = call.ToKrl();
            }
        }

        public override string ToString()
        {
            // Example: function "F" with arguments a and b gives "F(a, b)"; Code that does not
            // parse gives "()".
            return this.FunctionName + "(" + this.GetArgumentsString() + ")";
        }

        public BelneVel.Krl2.Contracts.IKrlFunction GetKrlFunction()
        {
            // Returns null when there is no managed program or module, or when the module has no
            // source file.
            var module = this.GetManagedProgram()?.GetKrlModule();
            if (module == null || !module.HasSourceFile())
            {
                return null;
            }

            var functionName = this.FunctionName;
            // The name match ignores case, and the first visible function that matches wins.
            return module.GetVisibleFunctions().FirstOrDefault(f => f.Name.Equals(functionName, StringComparison.InvariantCultureIgnoreCase));
        }

        public IKrlCall GetCurrentCall()
        {
            return !this.TryGetCall(out var call) ? null : call;
        }

        //// Method overrides

        protected override void OnCreated()
        {
            // The base runs first here, before this class creates its properties.
            base.OnCreated();

            // Code is hidden from the editor; CallProperties edits the call through this class
            // instead.
            this.CreateProperty<string>("Code", "Call()").SetInvisible();
            this.CreateComment();
            // Name is derived from the parsed default Code.
            this.UpdateStatementName();
        }

        private static IKrlExpression GetEmptyExpression()
        {
            // Parses a call with two empty argument slots and takes the first one, so the empty
            // expression comes from the parser itself.
            return "DoesNotMatter(,)".FromString<IKrlCall>().Arguments[0];
        }

        private void UpdateStatementName()
        {
            var name = this.GetFunctionName();
            this.Name = string.IsNullOrWhiteSpace(name) ? Resources.CallDisplayName : name;
        }

        private bool TryGetCall(out IKrlCall call)
        {
            try
            {
                // Any exception thrown while parsing counts as "no call" rather than reaching the
                // caller.
                call = Code.FromString<IKrlCall>();
                return true;
            }
            catch (Exception)
            {
                call = null;
                return false;
            }
        }

        private void SetFunctionName(string value)
        {
            if (this.TryGetCall(out var call))
            {
                // The builder copies the existing call and replaces only the function name, so the
                // arguments are kept.
                var newCall = StatementBuilder.CreateCall().FromTemplate(call).WithFunctionName(value).Build();

                this.Code = newCall.ToKrl();
            }
            // Name is refreshed even when Code did not parse and was left unchanged.
            this.UpdateStatementName();
        }

        private string GetFunctionName()
        {
            if (!this.TryGetCall(out var call))
            {
                return string.Empty;
            }

            return call.FunctionName;
        }

        private string GetArgumentsString()
        {
            return !this.TryGetCall(out var call) ? string.Empty : string.Join(", ", call.Arguments.Select(a => a.ToKrl()));
        }

        private IManagedProgram GetManagedProgram()
        {
            var program = this.Routine?.Program;
            // Returns null when the routine or program is missing, or when the environment has no
            // program manager provider.
            return program == null ? null : this.Environment.ProgramManagerProvider?.GetManagedProgram(program);
        }
    }
}
