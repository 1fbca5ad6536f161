/*
 * Pairs a controller number with its material number and gives it its own parts list, which the
 * cabinet parser fills after reading the whole file.
 */
using System.Collections.Generic;

namespace BelneVel.ProjectGenerator.Parser
{
    public class ControllerReference
    {
        public ControllerReference(int controllerNumber, string materialNumber)
        {
            ControllerNumber = controllerNumber;
            MaterialNumber = materialNumber;
            PartsList = new List<PartsListItem>();
        }

        public int ControllerNumber { get; }

        public string MaterialNumber { get; }

        public List<PartsListItem> PartsList { get; }
    }
}
