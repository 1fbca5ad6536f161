/*
 * Adapts two caller-supplied delegates to a save-as command: the state delegate decides whether it
 * is enabled and the save delegate does the work. SaveAs returns the delegate's result, while
 * OnExecute discards it.
 */
using Syritia.Components;
using Syritia.ObjectStoreUI;

namespace BelneVel.BrisaLio.Commands
{
    public class KUISaveAsCommand : Command, IFileSaveAsCommand
    {
        public delegate bool SaveAsDelegate();

        private readonly GlobalSyritiaCommand.CommandStateMethod getStateMethod;
        private readonly SaveAsDelegate saveAsDelegate;

        public KUISaveAsCommand(string originalName, SaveAsDelegate saveAsDelegate, GlobalSyritiaCommand.CommandStateMethod getStateMethod)
        {
            OriginalName = originalName;
            this.saveAsDelegate = saveAsDelegate;
            this.getStateMethod = getStateMethod;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return getStateMethod();
        }

        public bool SaveAs()
        {
            return saveAsDelegate();
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            saveAsDelegate();
        }
    }
}
