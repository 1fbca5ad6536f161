using System.Collections.Generic;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    public class ModuleConnectionsViewModel
    {
        /// <summary>
        /// Gets the connections header (Inputs/Outputs) for module descriptions view.
        /// </summary>
        public string Header { get; }

        /// <summary>
        /// The input or output connections of a module.
        /// </summary>
        public IEnumerable<string> Connections { get; }

        /// <summary>
        /// Stores the given references as they are; the properties are get-only, so no change
        /// notification is needed.
        /// </summary>
        public ModuleConnectionsViewModel(string header, IEnumerable<string> connections)
        {
            Header = header;
            Connections = connections;
        }
    }
}
