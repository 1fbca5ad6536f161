/*
 * Holds a cabinet parse result: the file name, the cabinet's own parts list and its controllers,
 * each of which carries a separate parts list.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.ProjectGenerator.Parser
{
    public class BsiCabinetParameter
    {
        public BsiCabinetParameter([CanBeNull] string fileInfoName)
        {
            // A null name becomes an empty string.
            this.FileName = fileInfoName ?? string.Empty;
            this.CabinetPartsList = new List<PartsListItem>();
            this.CabinetControllers = new List<ControllerReference>(2);
        }

        public IList<PartsListItem> CabinetPartsList { get; }

        public List<ControllerReference> CabinetControllers { get; }

        public string FileName { get; }
    }
}
