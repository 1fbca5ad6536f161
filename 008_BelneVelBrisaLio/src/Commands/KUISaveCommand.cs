/*
 * Adapts a caller-supplied save delegate and state delegate to a save command, in the same way as
 * the save-as command.
 */
using Syritia.Components;
using Syritia.ObjectStoreUI;

namespace BelneVel.BrisaLio.Commands
{
    public class KUISaveCommand : Command, IFileSaveCommand
    {
        public delegate bool SaveDelegate();

        private readonly GlobalSyritiaCommand.CommandStateMethod getStateMethod;
        private readonly SaveDelegate saveDelegate;

        public KUISaveCommand(string name, SaveDelegate saveDelegate, GlobalSyritiaCommand.CommandStateMethod getStateMethod)
        {
            OriginalName = name;
            this.saveDelegate = saveDelegate;
            this.getStateMethod = getStateMethod;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return getStateMethod();
        }

        /// <summary>
        /// onClosing is not passed on because the delegate takes no arguments, so a save while
        /// closing runs like a normal save.
        /// </summary>
        public bool Save(bool onClosing)
        {
            return saveDelegate();
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            saveDelegate();
        }
    }
}
