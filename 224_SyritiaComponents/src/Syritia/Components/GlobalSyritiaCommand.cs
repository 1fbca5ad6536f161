namespace Syritia.Components
{
    /// <summary>
    /// A command whose execution and state are delegated to methods of its component.
    /// </summary>
    public class GlobalSyritiaCommand : Command
    {
        public delegate void ExecuteCommandMethod();

        public delegate CommandStates CommandStateMethod();

        public delegate void ExecuteCommandMethodWithParams(object context, params object[] parameters);

        public delegate CommandStates CommandStateMethodWithParams(object context, params object[] parameters);

        private readonly ExecuteCommandMethodWithParams execute;
        private readonly CommandStateMethodWithParams state;

        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethod executeMethod)
            : this(originalName, executeMethod, (CommandStateMethod)null)
        {
        }

        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams)
            : this(originalName, executeMethodWithParams, (CommandStateMethodWithParams)null)
        {
        }

        // A state method given as an overloaded method group matches both state delegates; the plain one is taken.
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethod executeMethod, CommandStateMethod stateMethod)
            : this(originalName, Wrap(executeMethod), Wrap(stateMethod))
        {
        }

        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethod executeMethod, CommandStateMethodWithParams stateMethodWithParams)
            : this(originalName, Wrap(executeMethod), stateMethodWithParams)
        {
        }

        // A state method given as an overloaded method group matches both state delegates; the plain one is taken.
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethod stateMethod)
            : this(originalName, executeMethodWithParams, Wrap(stateMethod))
        {
        }

        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethodWithParams stateMethodWithParams)
        {
            this.OriginalName = originalName;
            this.execute = executeMethodWithParams;
            this.state = stateMethodWithParams;
        }

        /// <summary>
        /// Asks the state method; a command without one is always enabled.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return this.state != null ? this.state(context, parameters) : CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            this.execute?.Invoke(context, parameters);
        }

        private static ExecuteCommandMethodWithParams Wrap(ExecuteCommandMethod method)
        {
            return method == null ? null : new ExecuteCommandMethodWithParams((c, p) => method());
        }

        private static CommandStateMethodWithParams Wrap(CommandStateMethod method)
        {
            return method == null ? null : new CommandStateMethodWithParams((c, p) => method());
        }
    }
}
