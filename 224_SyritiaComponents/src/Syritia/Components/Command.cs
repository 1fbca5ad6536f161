namespace Syritia.Components
{
    /// <summary>
    /// A command of a component, known to the framework by its <see cref="OriginalName"/>.
    /// </summary>
    public abstract class Command
    {
        /// <summary>
        /// Gets or sets the name under which the command is registered.
        /// </summary>
        public string OriginalName { get; set; }

        /// <summary>
        /// Gets the state of the command for the given context; enabled unless a command says otherwise.
        /// </summary>
        public virtual CommandStates GetCommandState(object context, params object[] parameters)
        {
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Runs the command. The caller checks the state first.
        /// </summary>
        public void Execute(object context, params object[] parameters)
        {
            this.OnExecute(context, parameters);
        }

        protected abstract void OnExecute(object context, params object[] parameters);

        public override string ToString()
        {
            return this.OriginalName ?? base.ToString();
        }
    }
}
